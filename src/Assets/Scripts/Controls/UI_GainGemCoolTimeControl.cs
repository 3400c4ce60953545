/*
 * Shows a cooldown overlay on a gem button: the button is locked while the image's fill shrinks
 * with the remaining time, then the button is unlocked and the image hidden. Starting a cooldown
 * stores a finish time in M_DataManager, and the Cor coroutine works out the remaining time from
 * it. Because that time is stored, the countdown can restart on enable and after a return from
 * pause. The cor field holds the running countdown, and each starter stops it before starting a
 * new one, so only one runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using UnityEngine;
using UnityEngine.UI;

public class UI_GainGemCoolTimeControl : MonoBehaviour
{
    public Image image;
    public Button button;
    private Coroutine cor;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.START_GAIN_GEM_COOLTIME, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.RETURN_FROM_PAUSE:
                OnReturnFromPause();
                break;
            case EVENT_TYPE.START_GAIN_GEM_COOLTIME:
                OnStartGainGemCooltime();
                break;
        }
    }

    private void Start()
    {
        InitEventListener();
    }

    private void OnReturnFromPause()
    {
        if(gameObject.activeInHierarchy)
          StartCoroutine(Bridge());
    }

    public IEnumerator Bridge()
    {
        // Waits three frames, then restarts Cor so the remaining time is measured again from the
        // stored finish time.
        yield return null;
        yield return null;
        yield return null;
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    private void OnStartGainGemCooltime()
    {
        // The finish time must be saved before Cor starts, because Cor reads it to get the
        // remaining seconds.
        M_DataManager.Instance.OnUpdateGainGemFinishTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.gainGemCooltime));
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    private void Awake()
    {
        // Starts hidden; Cor turns the image on only while a cooldown runs.
        image.enabled = false;
    }

    private void OnEnable()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    private void OnDisable()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        // Cleared so the next starter does not try to stop a coroutine that has already ended.
        cor = null;
    }

    public IEnumerator Cor()
    {
        // Turns seconds into a fill fraction: with a 60-second cooldown and 30 seconds left, the
        // fill starts at 30 × (1/60) = 0.5.
        float tmp = 1f / VarList.gainGemCooltime;
        // If the finish time has already passed, this is zero or negative, so the first loop pass
        // unlocks the button and hides the image.
        float tmpTime = (float)(M_DataManager.Instance.dbUser.gainGemFinshTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        image.enabled = true;
        button.interactable = false;
        
        while(true)
        {
            if (tmpTime > 0)
            {
                
                image.fillAmount = tmpTime *tmp;
                // Counts down by frame time instead of reading the clock again; Bridge and
                // OnEnable restart Cor to realign with the stored time.
                tmpTime -= Time.deltaTime;
                yield return null;
            }
            else
            {
                button.interactable = true;
                image.enabled = false;
                break;
            }
        }
        cor = null;
    }
}
