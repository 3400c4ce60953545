/*
 * Runs the animal create button, which has a charge counter (now/max) refilled one charge at a
 * time by a fill gauge, plus a separate auto gauge that spends a charge when it fills, and a
 * party-time mode that speeds refilling. Start loads saved settings, registers listeners, restores
 * charges earned while away, then starts the auto gauge and checks party time three frames later.
 * A click or the auto gauge spends a charge, posts CREATE_ANIMAL and writes the count back through
 * M_DataManager, while FillGauge adds a charge. A null gaugeCor means no refill runs, and
 * UpdateCreateButtonText starts one whenever the count is below max.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NorvelixLibrary;

public class UI_InGameCreateButton : MonoBehaviour
{
    public Image partyBackImage;
    bool isNowAutoCreate = true;
    /// <summary>
    /// Reciprocal of the auto-create interval, so fillAmount = elapsed seconds times this reaches 1
    /// after that interval; a 5 s interval gives 0.2.
    /// </summary>
    private float autoGaugeFillSecondsDivide;
    private float autoTimer;
    public UI_InGameUILiveCount animalCountUi;
    public Image autoGaugeFront;
    public Text autoGaugeText;

    bool isPartyTime = false;
    Color firstTextColor;
    public int liveIndex;

    Coroutine gaugeCor;
    Coroutine partyCor;


    public Button createButton;

    public Text createButtonText;

    public Image createGaugeFront;
    public Image createGaugeBack;

    int maxCreateAnimalOnce;
    /// <summary>
    /// Charges left; spending lowers it, FillGauge raises it, and every change is passed to
    /// M_DataManager.OnUpdateNowCreateAnimalOnce.
    /// </summary>
    int nowCreateAnimalOnce;
    Coroutine impossibleCreateCor;


    public Image buttonBackImage;
    public Sprite pressSprite;
    public Sprite inpressSprite;

    /// <summary>
    /// Refill gauge speed as a reciprocal of seconds, recomputed by OnSetGaugeSpeed whenever party
    /// time starts or ends.
    /// </summary>
    float createAnimalGaugeFillSecondsDivide;
    public float specialEffectReduceGaugeSpeed;
    /// <summary>
    /// Throttle flags set for one second by ImpossibleBoolControl so failure feedback fires at most
    /// once per second per kind.
    /// </summary>
    bool isImpossibleMin = false;
    bool isImpossibleMax = false;
    /// <summary>
    /// Fires only when the auto gauge is full, auto mode is on, the live count is below its cap and
    /// at least one charge is left. If any of these fails, no new auto gauge starts; a later
    /// FillGauge refill or the auto toggle calls this again to resume the cycle.
    /// </summary>
    void CheckAutoCreate()
    {
        if (autoGaugeFront.fillAmount >= 1 && isNowAutoCreate && animalCountUi.liveCount < animalCountUi.liveMaxCount && nowCreateAnimalOnce > 0)
        {
            // A charge is about to be spent, so a refill is started if none is running.
            if(gaugeCor == null)
                gaugeCor = StartCoroutine(FillGauge());

            M_SoundManager.Instance.objectSet.Play();
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.ANIMAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.ANIMAL].Count, liveIndex, Vector3.zero, true, false));
            nowCreateAnimalOnce--;
            UpdateCreateButtonText();
            // The timer is reset before the new auto gauge coroutine starts, so that coroutine
            // begins from zero.
            autoTimer = 0;
            StartCoroutine(FillAutoGauge());

            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
        }
    }

    public void ClickAutoButton()
    {
        if (isNowAutoCreate)
        {
            autoGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
            // Switching off only changes the label and flag; a running auto gauge still fills, but
            // CheckAutoCreate will refuse to spawn.
            isNowAutoCreate = !isNowAutoCreate;
        }
        else
        {
            autoGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동");
            isNowAutoCreate = !isNowAutoCreate;
            // Switching on checks at once so an auto gauge that is already full spawns without
            // waiting.
            CheckAutoCreate();

        }
        M_DataManager.Instance.OnUpdateIsAutoCreate(isNowAutoCreate);
    }

    public IEnumerator FillAutoGauge()
    {
        while (true)
        {
            // While the tutorial flag is set, the timer does not advance, which pauses the gauge.
            if (!UI_InGameUIManager.isTutorial)
            {
                autoTimer += Time.deltaTime;
                autoGaugeFront.fillAmount = autoTimer * autoGaugeFillSecondsDivide;

                if (autoGaugeFront.fillAmount >= 1)
                {
                    while (animalCountUi.liveCount >= animalCountUi.liveMaxCount) yield return null;
                    CheckAutoCreate();
                    yield break;
                }
            }
            yield return null;
        }

    }

    public void PressSpriteControl(bool tmpIsPress)
    {
        if (tmpIsPress)
        {
            buttonBackImage.sprite = pressSprite;
        }
        else
        {
            buttonBackImage.sprite = inpressSprite;
        }
    }

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_MAX_CREATE_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_GAUGE_SPEED, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_AUTO_SPEED, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.START_PARTY_TIME, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {

        switch (eventType)
        {
            case EnumList.EVENT_TYPE.SET_MAX_CREATE_COUNT:
                OnSetMaxCreateCount((int)param);
                break;
            case EnumList.EVENT_TYPE.SET_GAUGE_SPEED:
                OnSetGaugeSpeed();
                break;
            case EnumList.EVENT_TYPE.SET_AUTO_SPEED:
                OnSetAutoSpeed();
                break;
            case EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
                OnReturnFromPause();
                break;
            case EnumList.EVENT_TYPE.START_PARTY_TIME:
                OnStartPartyTime();
                break;
        }
    }
    void OnStartPartyTime()
    {
        CheckPartyTime();
    }

    void OnReturnFromPause()
    {
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(Bridge());
        }

    }

    /// <summary>
    /// Waits three frames after returning from pause, then reapplies any party time left and
    /// recomputes charges from the saved quit time.
    /// </summary>
    public IEnumerator Bridge()
    {
        yield return null;
        yield return null;
        yield return null;
        CheckPartyTime();
        SetCreateAnimalOnce();
    }

    void OnSetAutoSpeed()
    {
        autoGaugeFillSecondsDivide = 1f / VarList.GetAutoCreate();
    }

    void OnSetGaugeSpeed()
    {
        if (isPartyTime)
        {
            // During party time the refill interval is fixed at VarList.partyTimeEffectSec instead
            // of the upgraded gauge speed.
            createAnimalGaugeFillSecondsDivide = 1 / VarList.partyTimeEffectSec;
        }
        else
        {
            // The special effect shortens the interval, clamped to 0.1 s; for example, 3 minus 1
            // gives 2 s (0.5 per second), and 3 minus 3.5 clamps to 0.1 s (10 per second).
            float result = VarList.GetGaugeSpeed() - specialEffectReduceGaugeSpeed;
            if (result <= 0.1f)
            {
                result = 0.1f;
            }
            createAnimalGaugeFillSecondsDivide = 1 / result;
        }
    }

    void OnSetMaxCreateCount(int param)
    {
        maxCreateAnimalOnce = param;
        UpdateCreateButtonText();
    }

    /// <summary>
    /// Stops any refill, reloads the saved count and current max, and adds one charge per 7 whole
    /// seconds since lastQuitTime, capped at max. For example, 2 of 10 after 30 s gives 2 + 4 = 6,
    /// and after 100 s gives 2 + 14 = 16, capped to 10. At or above max, nothing is added.
    /// </summary>
    void SetCreateAnimalOnce()
    {
        if (gaugeCor != null)
        {
            StopCoroutine(gaugeCor);
            gaugeCor = null;
        }
        nowCreateAnimalOnce = M_DataManager.Instance.dbUser.nowCreateAnimalOnce;
        maxCreateAnimalOnce = VarList.GetMaxCreateCount();

        if (nowCreateAnimalOnce < maxCreateAnimalOnce)
        {
            float remainTime = (float)(UnbiasedTime.Instance.Now() - M_DataManager.Instance.dbUser.lastQuitTime).TotalSeconds;
            // The seconds are cast to int before dividing, so partial 7-second spans are dropped.
            int increaseCount = (int)remainTime / 7;
            int result = nowCreateAnimalOnce + increaseCount;
            if (result > maxCreateAnimalOnce)
            {
                result = maxCreateAnimalOnce;
            }
            nowCreateAnimalOnce = result;
            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
        }

        UpdateCreateButtonText();
    }

    IEnumerator Start()
    {
        // Waits one frame before reading saved data.
        yield return null;


        isNowAutoCreate = M_DataManager.Instance.dbUser.isAutoCreate;

        if (!isNowAutoCreate)
        {
            autoGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
        }
        else
        {
            autoGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동");
        }

        InitEventListener();
        SetCreateAnimalOnce();
        


        // The original text colour is captured here so ImpossibleCreateCor can restore it after
        // flashing red.
        firstTextColor = createButtonText.color;


        // Overrides any inspector value, so spawns from this button use live index 0.
        liveIndex = 0;

        autoGaugeFillSecondsDivide = 1f / VarList.GetAutoCreate();
        OnSetGaugeSpeed();
        UpdateCreateButtonText();
        autoGaugeFront.fillAmount = 0;
        StartCoroutine(FillAutoGauge());
        yield return null;
        yield return null;
        yield return null;
        CheckPartyTime();
    }

    /// <summary>
    /// Below max, a refill starts if none is running; at max, the gauge is shown full and gaugeCor
    /// is cleared so a later drop below max starts a fresh refill.
    /// </summary>
    void UpdateCreateButtonText()
    {
        createButtonText.text = nowCreateAnimalOnce + "/" + maxCreateAnimalOnce;

        if (nowCreateAnimalOnce < maxCreateAnimalOnce)
        {
            if (gaugeCor == null)
                gaugeCor = StartCoroutine(FillGauge());
        }
        else
        {
            createGaugeFront.fillAmount = 1;
            gaugeCor = null;
        }

        
    }



    /// <summary>
    /// Each run counts from zero on a local timer. On filling, it clears gaugeCor before adding the
    /// charge so UpdateCreateButtonText can chain the next refill while still below max, then calls
    /// CheckAutoCreate so a full auto gauge that was waiting on charges can fire.
    /// </summary>
    public IEnumerator FillGauge()
    {
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            createGaugeFront.fillAmount = timer * createAnimalGaugeFillSecondsDivide;
            if (createGaugeFront.fillAmount >= 1)
            {
                gaugeCor = null;
                nowCreateAnimalOnce++;
                M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
                UpdateCreateButtonText();
                CheckAutoCreate();
                
                
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Holds the min or max throttle flag for one second.
    /// </summary>
    public IEnumerator ImpossibleBoolControl(bool isMin)
    {
        if (isMin)
        {
            isImpossibleMin = true;
        }
        else
        {
            isImpossibleMax = true;
        }
        yield return new WaitForSeconds(1f);
        if (isMin)
        {
            isImpossibleMin = false;
        }
        else
        {
            isImpossibleMax = false;
        }
    }

    /// <summary>
    /// Handles three cases: with no charges, it flashes red and shows a message; with room below
    /// the live cap, it spends a charge; at the cap, it posts IMPOSSIBLE_CREATE_LIVE with an error
    /// sound. Both failure cases are throttled to once per second.
    /// </summary>
    public void ClickCreateAnimal()
    {
        if (nowCreateAnimalOnce == 0)
        {
            if (!isImpossibleMin)
            {
                StartCoroutine(ImpossibleBoolControl(true));
                OnImpossibleCreateAnimal();

            }
        }
        else if (animalCountUi.liveCount < animalCountUi.liveMaxCount)
        {
            if (gaugeCor == null)
                gaugeCor = StartCoroutine(FillGauge());
            M_SoundManager.Instance.objectSet.Play();

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.ANIMAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.ANIMAL].Count, liveIndex, Vector3.zero, true, false));
            nowCreateAnimalOnce--;
            UpdateCreateButtonText();

            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
        }
        else if(!isImpossibleMax)
        {
            StartCoroutine(ImpossibleBoolControl(false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, this, LiveType.ANIMAL);
            M_SoundManager.Instance.error.Play();
        }
    }

    /// <summary>
    /// Restarts the flash so overlapping flashes do not leave the text in the wrong colour.
    /// </summary>
    void OnImpossibleCreateAnimal()
    {
        if (impossibleCreateCor != null)
        {
            StopCoroutine(impossibleCreateCor);
        }

        impossibleCreateCor = StartCoroutine(ImpossibleCreateCor());


    }

    /// <summary>
    /// Plays the error sound, posts a localized interaction text, then flashes red, original and
    /// red at 0.1 s steps before restoring the colour captured in Start.
    /// </summary>
    public IEnumerator ImpossibleCreateCor()
    {

        M_SoundManager.Instance.error.Play();
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("애벌레생산부족"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
        createButtonText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        createButtonText.color = firstTextColor;
        yield return new WaitForSeconds(0.1f);
        createButtonText.color = Color.red;
        yield return new WaitForSeconds(0.1f);

        createButtonText.color = firstTextColor;
    }

    /// <summary>
    /// Remaining party seconds are the saved effect end minus now; only a positive value starts the
    /// party gauge, replacing any running one.
    /// </summary>
    public void CheckPartyTime()
    {
        float remainTime = (float)(M_DataManager.Instance.dbUser.partyTimeEffectTime - UnbiasedTime.Instance.Now()).TotalSeconds;

        if (remainTime > 0)
        {
            if (partyCor != null)
            {
                StopCoroutine(partyCor);
            }
            partyCor = StartCoroutine(FillGaugePartyTime(remainTime));
        }
    }

    /// <summary>
    /// Sets party mode and its gauge speed, then shrinks the bar as remaining seconds over
    /// VarList.partyTimeEffectTime; 15 s left of 30 shows 0.5. At zero it restores normal speed and
    /// hides the bar.
    /// </summary>
    public IEnumerator FillGaugePartyTime(float remainTime)
    {
        isPartyTime = true;

        OnSetGaugeSpeed();
        partyBackImage.gameObject.SetActive(true);
        float partyTimeGaugeFillSeconds = 1 / VarList.partyTimeEffectTime;
        while (true)
        {
            remainTime -= Time.deltaTime;
            partyBackImage.fillAmount = remainTime * partyTimeGaugeFillSeconds;
            if (partyBackImage.fillAmount <= 0)
            {
                isPartyTime = false;
                OnSetGaugeSpeed();
                partyCor = null;
                partyBackImage.gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }


}
