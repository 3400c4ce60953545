/*
 * Runs the party-time purchase button. Cor shows a cooldown overlay that shrinks while
 * partyTimeFinshTime is still ahead and keeps the button locked until it ends, then enables the
 * button by gem balance and hides the overlay. The overlay's enabled state doubles as the
 * "cooldown running" flag that OnAfterGainGem checks. ClickStart spends the gems, saves the effect
 * end and cooldown end, posts START_PARTY_TIME and restarts Cor. Cor is restarted on enable and
 * after pause, and stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGamePartyTimeElement : MonoBehaviour
{
    public Image elementListImage;
    public Button elementListButton;
    Coroutine cor;


    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);

    }

    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {

        switch (eventType)
        {

            case NorvelixLibrary.EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
                OnReturnFromPause();
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
                OnAfterGainGem();
                break;
        }

    }

    void Start()
    {
        InitEventListener();
    }

    void OnReturnFromPause()
    {
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(Bridge());
        }

    }

    /// <summary>
    /// Waits three frames after returning from pause, then restarts the cooldown display from saved
    /// time.
    /// </summary>
    public IEnumerator Bridge()
    {
        yield return null;
        yield return null;
        yield return null;

        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    /// <summary>
    /// The overlay fill is remaining cooldown over partyTimeCooltime, so 150 s left of 600 shows
    /// 0.25. If the cooldown has already passed, the first pass enables the button by gems and
    /// hides the overlay.
    /// </summary>
    public IEnumerator Cor()
    {
        float temp = 1 / VarList.partyTimeCooltime;
        float tmpTime = (float)(M_DataManager.Instance.dbUser.partyTimeFinshTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        elementListImage.enabled = true;
        // The button is locked up front and is only unlocked at the end of the loop.
        elementListButton.interactable = false;

        while (true)
        {
            if (tmpTime > 0)
            {
                elementListImage.fillAmount = tmpTime * temp;
                tmpTime -= Time.deltaTime;
                yield return null;
            }
            else
            {
                ButtonCoinActiveControl();
                elementListImage.enabled = false;
                break;
            }
        }

        cor = null;
    }

    void OnDisable()
    {
        if(cor != null)
        {
            StopCoroutine(cor);
        }
        cor = null;
    }

    public void OnEnable()
    {

        // The button is first set by gems, then the restarted Cor locks it again if a cooldown is
        // still running.
        ButtonCoinActiveControl();
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    void OnAfterGainGem()
    {
        if (this.gameObject.activeInHierarchy && !elementListImage.enabled) // not while Cor locks it
        {
            ButtonCoinActiveControl();
        }
    }


    /// <summary>
    /// The button is interactable only when nowGem is at least partyTimeRequireGem.
    /// </summary>
    void ButtonCoinActiveControl()
    {
        int tmpNowGem = M_DataManager.Instance.dbUser.nowGem;

        if (tmpNowGem < VarList.partyTimeRequireGem)
        {
            elementListButton.interactable = false;
        }
        else
        {
            elementListButton.interactable = true;
        }
    }

    public void ClickStart()
    {
        // Posts the gem cost as a negative amount.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.partyTimeRequireGem);

        ButtonCoinActiveControl();

        // Both the effect end and the cooldown end are measured from the same current unbiased
        // time.
        M_DataManager.Instance.OnUpdatePartyTimeEffectTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.partyTimeEffectTime));
        M_DataManager.Instance.OnUpdatePartyTimeFinishTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.partyTimeCooltime));
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.START_PARTY_TIME, this, null);

        if (cor != null)
        {
            StopCoroutine(cor);
        }

        cor = StartCoroutine(Cor());





    }
}
