/*
 * Runs four skills keyed by PrismType: SKY as skill 0 (sunshine), WATER as skill 1 (rain), HUMAN
 * as skill 2 (creates an animal) and RECHARGE as skill 3 (ends other cooldowns). Using a skill
 * writes its finish times into the data manager's user record. It then starts coroutines that set
 * the static flags and post UPDATE_SKILL_ICON_GAUGE as each phase begins and ends; the flags are
 * public so other code can check them. On Awake and after a pause, StartSkillCors rebuilds these
 * coroutines from the stored finish times measured against UnbiasedTime.
 */
using System.Collections;
using NorvelixLibrary;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Execute Skill
/// </summary>
public class O_SkillManager : MonoBehaviour
{
    /// <summary>
    /// Rain spawner that the WATER effect starts and stops.
    /// </summary>
    public O_RainDrop rainDrop;

    /// <summary>
    /// currently time
    /// </summary>
    public static bool isNowApplySkill0 = false;
    /// <summary>
    /// True while the WATER effect phase runs; set when the effect starts and cleared when it ends.
    /// </summary>
    public static bool isNowApplySkill1;

    /// <summary>
    /// is already used or recharging
    /// </summary>
    public static bool isNowApplySkill0CoolTime;
    /// <summary>
    /// The SKY, WATER and HUMAN cooldown flags are also cleared early by the RECHARGE skill, not
    /// only when their own cooldowns run out.
    /// </summary>
    public static bool isNowApplySkill1CoolTime;
    public static bool isNowApplySkill2CoolTime;
    public static bool isNowApplySkill3CoolTime;

    M_DataManager dataManager;

    public Canvas songCancas;
    public GameObject songObject;

    public UI_InGameUILiveCount animalCountUi;

    /// <summary>
    /// True for one second after a refused animal creation, so repeated presses within that second
    /// post no further refusal events.
    /// </summary>
    bool impossibleCreateDelay;
    Coroutine impossibleCreateDelayControlCor;

    /// <summary>
    /// Hides the song canvas and object. Awake calls it so both start hidden, and O_Song calls it
    /// when its timer ends.
    /// </summary>
    public void OnFinishSong()
    {
        songCancas.enabled = false;
        songObject.SetActive(false);
    }

    /// <summary>
    /// For SKY and WATER, an unexpired effect restarts with its remaining time plus the cooldown
    /// left after it. If only the cooldown remains, the effect phase gets zero seconds. If both
    /// have expired, the flags are cleared. Example: an effect ending in 20 s and a cooldown ending
    /// in 80 s give CalculateFinishSkill0End(20, 60).
    /// </summary>
    void StartSkillCors()
    {
        var nowTime = UnbiasedTime.Instance.Now();

        var skill0EffectTime = dataManager.dbUser.skillFinishTime[(int)PrismType.SKY] - nowTime;
        var skill0CooltimeEffectTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.SKY] - nowTime;

        if (skill0EffectTime.TotalSeconds > 0) // -Skill0
        {
            StartCoroutine(CalculateFinishSkill0End((float)skill0EffectTime.TotalSeconds, (float)(skill0CooltimeEffectTime.TotalSeconds - skill0EffectTime.TotalSeconds)));
        }
        else if (skill0CooltimeEffectTime.TotalSeconds > 0)
        {
            StartCoroutine(CalculateFinishSkill0End(0, (float)(skill0CooltimeEffectTime.TotalSeconds)));
        }
        else
        {
            // Nothing pending for SKY, so its flags are cleared and the sunshine canvas is told to
            // hide.
            isNowApplySkill0 = false;
            isNowApplySkill0CoolTime = false;
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_0_SUNSHINE_CANVAS_ACTIVE_CONTROL, this, false);
        }

        var skill1EffectTime = dataManager.dbUser.skillFinishTime[(int)PrismType.WATER] - nowTime;
        var skill1CooltimeEffectTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.WATER] - nowTime;

        if (skill1EffectTime.TotalSeconds > 0) // -Skill1
        {
            StartCoroutine(CalculateFinishSkill1End((float)skill1EffectTime.TotalSeconds, (float)(skill1CooltimeEffectTime.TotalSeconds - skill1EffectTime.TotalSeconds)));
        }
        else if (skill1CooltimeEffectTime.TotalSeconds > 0)
        {
            StartCoroutine(CalculateFinishSkill1End(0, (float)(skill1CooltimeEffectTime.TotalSeconds)));
        }
        else
        {
            isNowApplySkill1 = false;
            isNowApplySkill1CoolTime = false;
            // Makes sure no rain loop keeps running once the WATER effect has expired.
            rainDrop.StopRain();
        }

        var skill3CooltimeEffectTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.RECHARGE] - nowTime;
        if (skill3CooltimeEffectTime.TotalSeconds > 0) // -Skill 3
        {
            // RECHARGE has no effect phase, and its coroutine reads the remaining time itself from
            // the stored finish time.
            StartCoroutine(CalculateFinishSkill3CooltimeEnd());
        }
        else
        {
            isNowApplySkill3CoolTime = false;
        }

        var skill2CooltimeEffectTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.HUMAN] - nowTime;
        if (skill2CooltimeEffectTime.TotalSeconds > 0) // -Skill 2
        {
            StartCoroutine(CalculateFinishSkill2CooltimeEnd((float)skill2CooltimeEffectTime.TotalSeconds));
        }
        else
        {
            isNowApplySkill2CoolTime = false;
        }
    }

    void Awake()
    {
        OnFinishSong();
        // The data manager must be cached before StartSkillCors reads the stored finish times.
        dataManager = M_DataManager.Instance;

        StartSkillCors();
    }

    void Start()
    {
        // Listeners are added in Start, after Awake has restored state from stored times.
        InitEventListener();
    }

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_0, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_2, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_3, OnEvent);

        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.USE_SKILL_0:
                OnUseSkill0();
                break;
            case EnumList.EVENT_TYPE.USE_SKILL_1:
                OnUseSkill1();
                break;
            case EnumList.EVENT_TYPE.USE_SKILL_2:
                OnUseSkill2();
                break;
            case EnumList.EVENT_TYPE.USE_SKILL_3:
                OnUseSkill3();
                break;
            case EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
                OnReturnFromPause();
                break;
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including all running phase coroutines, then
    /// rebuilds them from the stored finish times rather than resuming the old waits.
    /// </summary>
    void OnReturnFromPause()
    {
        StopAllCoroutines();
        StartCoroutine(StartSkillCorsBridge());
    }

    /// <summary>
    /// Waits three frames, then restores skill state and tells the skill icon manager to refresh.
    /// </summary>
    public IEnumerator StartSkillCorsBridge()
    {
        yield return null;
        yield return null;
        yield return null;

        StartSkillCors();
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE_TO_SKILL_ICON_MANAGER, this, null);
    }

    /// <summary>
    /// Reads the effect and cooldown durations for the current level; levels start at 1, so level 1
    /// reads index 0. The cooldown starts when the effect ends, so its finish time is the effect
    /// finish plus the cooldown. Example: effect 30 s and cooldown 120 s used at time T store T+30
    /// and T+150.
    /// </summary>
    void OnUseSkill0()
    {
        int tmpSkillLevel = dataManager.dbUser.nowSkillLevel[(int)PrismType.SKY];
        float tmpEffectTime = dataManager.skillInfo[(int)PrismType.SKY]
            .skillEffectTime[dataManager.dbUser.nowSkillLevel[(int)PrismType.SKY] - 1];
        float tmpCooltime = dataManager.skillInfo[(int)PrismType.SKY]
            .skillCooltime[tmpSkillLevel - 1];
        var tmpEffectFinishDate = UnbiasedTime.Instance.Now().AddSeconds(tmpEffectTime);
        var tmpCooltimeFinishDate = tmpEffectFinishDate.AddSeconds(tmpCooltime);

        dataManager.OnUpdateSkillFinishTime((int)PrismType.SKY, tmpEffectFinishDate);
        dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.SKY, tmpCooltimeFinishDate);

        StartCoroutine(CalculateFinishSkill0End(tmpEffectTime, tmpCooltime));
    }

    /// <summary>
    /// Same flow as OnUseSkill0, applied to WATER, whose effect drives the rain.
    /// </summary>
    void OnUseSkill1()
    {
        int tmpSkillLevel = dataManager.dbUser.nowSkillLevel[(int)PrismType.WATER];
        float tmpEffectTime = dataManager.skillInfo[(int)PrismType.WATER]
            .skillEffectTime[dataManager.dbUser.nowSkillLevel[(int)PrismType.WATER] - 1];
        float tmpCooltime = dataManager.skillInfo[(int)PrismType.WATER]
            .skillCooltime[tmpSkillLevel - 1];
        var tmpEffectFinishDate = UnbiasedTime.Instance.Now().AddSeconds(tmpEffectTime);
        var tmpCooltimeFinishDate = tmpEffectFinishDate.AddSeconds(tmpCooltime);

        dataManager.OnUpdateSkillFinishTime((int)PrismType.WATER, tmpEffectFinishDate);
        dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.WATER, tmpCooltimeFinishDate);

        StartCoroutine(CalculateFinishSkill1End(tmpEffectTime, tmpCooltime));
    }

    /// <summary>
    /// Guard coroutine that holds impossibleCreateDelay true for one second and then clears its own
    /// handle.
    /// </summary>
    public IEnumerator ImpossibleCreateDelayControl()
    {
        impossibleCreateDelay = true;

        yield return new WaitForSeconds(1f);

        impossibleCreateDelay = false;
        impossibleCreateDelayControlCor = null;
    }

    /// <summary>
    /// At the animal limit, posts IMPOSSIBLE_CREATE_LIVE at most once per second. Otherwise it
    /// spends the gem cost and plays the birth sounds. It then shows the song, requests an animal
    /// whose index is the current count of active animals, and starts the HUMAN cooldown, which has
    /// no effect phase.
    /// </summary>
    void OnUseSkill2()
    {
        if (animalCountUi.liveCount >= animalCountUi.liveMaxCount)
        {
            if (!impossibleCreateDelay)
            {
                // Stops any earlier guard so only one timer controls the flag.
                if (impossibleCreateDelayControlCor != null)
                {
                    StopCoroutine(impossibleCreateDelayControlCor);
                }

                impossibleCreateDelayControlCor = StartCoroutine(ImpossibleCreateDelayControl());

                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, this,
                    LiveType.ANIMAL);
            }
        }
        else
        {
            // The negated amount deducts skill2RequireGem through the gem UI event.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.skill2RequireGem);
            M_SoundManager.Instance.birth.Play();
            M_SoundManager.Instance.birthSong.Play();
            songCancas.enabled = true;
            songObject.SetActive(true);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
            new CreateLive(LiveType.ANIMAL, dataManager.dbUser.nowActiveLive[LiveType.ANIMAL].Count, VarList.GetSkill2LiveIndex(), Vector3.zero, true, true));

            int tmpSkillLevel = dataManager.dbUser.nowSkillLevel[(int)PrismType.HUMAN];
            float tmpCooltime = dataManager.skillInfo[(int)PrismType.HUMAN]
                .skillCooltime[tmpSkillLevel - 1];
            // HUMAN cooldown counts from now, since this skill has no timed effect before it.
            var tmpCooltimeFinishDate = UnbiasedTime.Instance.Now().AddSeconds(tmpCooltime);
            
            dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.HUMAN, tmpCooltimeFinishDate);

            StartCoroutine(CalculateFinishSkill2CooltimeEnd(tmpCooltime));
        }
    }

    void OnUseSkill3()
    {
        StartCoroutine(Skill3Cor());
    }

    /// <summary>
    /// Waits two frames, then shows a localized message. It then ends each active SKY, WATER and
    /// HUMAN cooldown by writing now as its stored finish time. Their waiting cooldown coroutines
    /// then find a finish time different from the one they captured and exit without posting. Last,
    /// it starts RECHARGE's own cooldown of skillRechargeCooltime seconds.
    /// </summary>
    public IEnumerator Skill3Cor()
    {
        yield return null;
        yield return null;

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_INTERACTION_TEXT, this,
            new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("스킬재충전완료"),
                VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));

        var tmpNow = UnbiasedTime.Instance.Now();

        if (isNowApplySkill0CoolTime)
        {
            isNowApplySkill0CoolTime = false;
            dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.SKY, tmpNow);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
                (int)PrismType.SKY);
        }

        if (isNowApplySkill1CoolTime)
        {
            isNowApplySkill1CoolTime = false;
            dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.WATER, tmpNow);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
                (int)PrismType.WATER);
        }

        if (isNowApplySkill2CoolTime)
        {
            isNowApplySkill2CoolTime = false;
            dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.HUMAN, tmpNow);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
                (int)PrismType.HUMAN);
        }

        // The recharge cooldown is a fixed value and does not depend on skill level.
        float tmpCooltime = VarList.skillRechargeCooltime;
        var tmpCooltimeFinishDate = UnbiasedTime.Instance.Now().AddSeconds(tmpCooltime);
        dataManager.OnUpdateSkillCooltimeFinishTime((int)PrismType.RECHARGE, tmpCooltimeFinishDate);

        StartCoroutine(CalculateFinishSkill3CooltimeEnd());
    }

    /// <summary>
    /// Restarts the pre-sound at full volume, cancelling any fade-out left from a previous effect
    /// end. The main sunshine sound follows three seconds later.
    /// </summary>
    public IEnumerator SunshimeSoundPlay()
    {
        M_SoundManager.Instance.sunshineBefore.Play();

        M_SoundManager.Instance.sunshineBefore.DOKill();
        // A zero-duration fade sets the volume to 1 at once.
        M_SoundManager.Instance.sunshineBefore.DOFade(1f, 0f);

        yield return new WaitForSeconds(3f);

        M_SoundManager.Instance.sunshine.Play();
    }

    /// <summary>
    /// Effect phase for SKY. With zero effect time, as when only a cooldown is restored, the canvas
    /// and sounds are skipped, and the flag is set and cleared around a zero wait before the
    /// cooldown phase. The cooldown phase is chained at the end, so it always follows the effect.
    /// </summary>
    public IEnumerator CalculateFinishSkill0End(float tmpEffectTime, float tmpCooltime)
    {
        if (tmpEffectTime > 0)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_0_SUNSHINE_CANVAS_ACTIVE_CONTROL,
                this, true);
            StartCoroutine(SunshimeSoundPlay());
        }

        isNowApplySkill0 = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this, (int)PrismType.SKY);

        yield return new WaitForSeconds(tmpEffectTime);

        // Skill effect End
        isNowApplySkill0 = false;

        // Fades the pre-sound out over 2 seconds and stops it when the fade completes. DOKill
        // first removes any tween still running on it.
        if (M_SoundManager.Instance.sunshineBefore.isPlaying)
        {
            M_SoundManager.Instance.sunshineBefore.DOKill();
            M_SoundManager.Instance.sunshineBefore.DOFade(0f, 2f).OnComplete(() =>
            {
                M_SoundManager.Instance.sunshineBefore.Stop();
            });
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_0_SUNSHINE_CANVAS_ACTIVE_CONTROL, this,
            false);

        StartCoroutine(CalculateFinishSkill0CooltimeEnd(tmpCooltime));
    }

    /// <summary>
    /// Effect phase for WATER, mirroring skill 0. With a positive effect time, the rain sound fades
    /// in and the rain spawner starts. At the end, the spawner stops, the sound fades out over 2
    /// seconds, and the cooldown phase is chained.
    /// </summary>
    public IEnumerator CalculateFinishSkill1End(float tmpEffectTime, float tmpCooltime)
    {
        if (tmpEffectTime > 0)
        {
            // Rain Sound Start
            M_SoundManager.Instance.rain.DOKill();
            M_SoundManager.Instance.rain.Play();
            // Volume is set to zero first so the 2 second fade-in starts from silence.
            M_SoundManager.Instance.rain.DOFade(0, 0);
            M_SoundManager.Instance.rain.DOFade(1f, 2f);

            // Rain Object Create
            rainDrop.StartRain();
        }

        isNowApplySkill1 = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this, (int)PrismType.WATER);

        yield return new WaitForSeconds(tmpEffectTime);

        // Skill Effect End
        rainDrop.StopRain();
        isNowApplySkill1 = false;

        // Rain Sound Stop
        if (M_SoundManager.Instance.rain.isPlaying)
        {
            M_SoundManager.Instance.rain.DOKill();
            M_SoundManager.Instance.rain.DOFade(0, 2).OnComplete(() =>
            {
                M_SoundManager.Instance.rain.Stop();
            });
        }

        StartCoroutine(CalculateFinishSkill1CooltimeEnd(tmpCooltime));
    }

    /// <summary>
    /// Captures the stored cooldown finish time before waiting. If another write changes it during
    /// the wait, as Skill3Cor does by writing now, this coroutine exits without clearing the flag
    /// or posting, and whichever code set the new time is left in charge of the flag.
    /// </summary>
    public IEnumerator CalculateFinishSkill0CooltimeEnd(float param)
    {
        isNowApplySkill0CoolTime = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this, (int)PrismType.SKY);
        var tmpFinishTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.SKY];
        yield return new WaitForSeconds(param);
        if (tmpFinishTime != dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.SKY]) yield break; // used again after a recharge
        isNowApplySkill0CoolTime = false;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this, (int)PrismType.SKY);
    }

    /// <summary>
    /// Same guarded cooldown wait as for SKY, applied to WATER.
    /// </summary>
    public IEnumerator CalculateFinishSkill1CooltimeEnd(float param)
    {
        isNowApplySkill1CoolTime = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.WATER);
        var tmpFinishTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.WATER];
        yield return new WaitForSeconds(param);
        if (tmpFinishTime != dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.WATER]) yield break; // used again after a recharge
        isNowApplySkill1CoolTime = false;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.WATER);
    }

    /// <summary>
    /// Same guarded cooldown wait, applied to HUMAN; the duration comes straight from OnUseSkill2
    /// or from the restore.
    /// </summary>
    public IEnumerator CalculateFinishSkill2CooltimeEnd(float param)
    {
        isNowApplySkill2CoolTime = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.HUMAN);
        var tmpFinishTime = dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.HUMAN];
        yield return new WaitForSeconds(param);
        if (tmpFinishTime != dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.HUMAN]) yield break; // used again after a recharge
        isNowApplySkill2CoolTime = false;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.HUMAN);
    }

    /// <summary>
    /// Computes its wait from the stored RECHARGE finish time at start instead of taking a
    /// duration, and has no guard against later changes to that time.
    /// </summary>
    public IEnumerator CalculateFinishSkill3CooltimeEnd()
    {
        isNowApplySkill3CoolTime = true;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.RECHARGE);
        yield return new WaitForSeconds((float)(dataManager.dbUser.skillCooltimeFinishTime[(int)PrismType.RECHARGE] - UnbiasedTime.Instance.Now()).TotalSeconds);
        isNowApplySkill3CoolTime = false;
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, this,
            (int)PrismType.RECHARGE);
    }
}
