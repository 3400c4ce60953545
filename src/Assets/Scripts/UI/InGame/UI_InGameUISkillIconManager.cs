/*
 * Drives the four skill buttons of the in-game HUD from the static skill flags on O_SkillManager
 * and the finish times stored in M_DataManager.dbUser. Events from M_EventManager, OnEnable and
 * the return from pause each restart UpdateSkillIconCor for a skill index. That coroutine picks
 * the effect, cooldown or ready state, sets the button's interactable flag, starts a
 * StartCooltimeTimer countdown text and drains a fill gauge frame by frame. The coroutine handles
 * are kept in two four-slot arrays indexed by Skill_Type, so a new run always stops the previous
 * one for the same slot first.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using NorvelixLibrary;
using DG.Tweening;
using System.Collections.Generic;

public class UI_InGameUISkillIconManager : MonoBehaviour
{

    /// <summary>
    /// Used only to route a skill 3 click into the reward flow with RewardType.SkillRecharge.
    /// </summary>
    public UI_InGameUIManager uiManager;

    // 스킬 쿨타임 텍스트
    public Text[] skillCooltimeTextLeft;
    public Text[] skillCooltimeTextRight;
    /// <summary>
    /// Left shows whole minutes and Right shows zero-padded seconds; the Middle texts are only
    /// shown or hidden, and their text is never set here.
    /// </summary>
    public Text[] skillCooltimeTextMiddle;

    // 실제 스킬 버프 이미지
    public Image[] skillIconEffectGaugeList;

    // 스킬 쿨타임 이미지
    public Image[] skillIconCooltimeGaugeList;

    public Button[] skillIconButtonList;

    // 스킬 쿨타임 코루틴
    private Coroutine[] skillIconCor = new Coroutine[4];
    /// <summary>
    /// Four slots, one per Skill_Type value, so every inspector array indexed by skill must hold at
    /// least four entries in the same order; StartCooltimeTimer nulls its own slot when it
    /// finishes.
    /// </summary>
    private Coroutine[] cooltimeIconCor = new Coroutine[4];

  
    /// <summary>
    /// Both are faded to 0.2 alpha at once while skill 3 is cooling down and back to full alpha
    /// when it is ready.
    /// </summary>
    public Text skill3cooltimeText1;
    public Text skill3cooltimeText2;


    private void OnReturnFromPauseToSkillIconManager()
    {
        // Runs on this component, so the restart is dropped if the object is inactive when the
        // event arrives.
        StartCoroutine(ReturnFromPauseToSkillIconManager());
    }

    /// <summary>
    /// Skips three frames before reading the skill flags, then restarts the gauge coroutine for all
    /// four skills, stopping any old one first.
    /// </summary>
    public IEnumerator ReturnFromPauseToSkillIconManager()
    {
        yield return null;
        yield return null;
        yield return null;

        for(int i = 0; i < skillIconCor.Length; i++)
        {
            if(skillIconCor[i] != null)
            {
                StopCoroutine(skillIconCor[i]);
            }
           
            skillIconCor[i] = StartCoroutine(UpdateSkillIconCor(i));
        }
       
       
    }


    /// <summary>
    /// Unity calls Awake before the first OnEnable, so these defaults are in place before
    /// UpdateSkillIconCor first runs.
    /// </summary>
    void Awake()
    {
        // Skill 3 starts full-gauged and locked; UpdateSkillIconCor unlocks it only while another
        // skill is cooling down.
        skillIconCooltimeGaugeList[(int)Skill_Type.SKILL3].fillAmount = 1f;
        skillIconButtonList[(int)Skill_Type.SKILL3].interactable = false;


        for (int i = 0; i < skillIconCor.Length; i++)
        {
            skillIconCor[i] = null;
        }

        for (int i = 0; i < skillIconEffectGaugeList.Length; i++)
        {          
            skillIconEffectGaugeList[i].gameObject.SetActive(false);         
        }

        // The loop counts buttons but indexes the cooldown gauge list, so that list must be at
        // least as long as the button list.
        for (int i = 0; i < skillIconButtonList.Length; i++)
        {
            skillIconCooltimeGaugeList[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < cooltimeIconCor.Length; i++)
        {
            cooltimeIconCor[i] = null;
        }


        // Listeners are added from Awake, so events still reach OnEvent while the object is
        // disabled.
        InitEventListener();
    }

  

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE_TO_SKILL_ICON_MANAGER, OnEvent);

        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.VIDEO_REWARD, OnEvent);

    }

    /// <summary>
    /// Skill icon update events must carry the skill index as a boxed int and video reward events a
    /// RewardType, or the casts below throw.
    /// </summary>
    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.UPDATE_SKILL_ICON_GAUGE:
                OnUpdateSkillIconGauge((int)param);
                break;
            case EnumList.EVENT_TYPE.RETURN_FROM_PAUSE_TO_SKILL_ICON_MANAGER:
                OnReturnFromPauseToSkillIconManager();
                break;
            case EnumList.EVENT_TYPE.VIDEO_REWARD:
                OnVideoReward((RewardType)param);
                break;
            default:
                break;
        }
    }

    private void OnVideoReward(RewardType param)
    {
        // Any other reward type is ignored by this component.
        if(param == RewardType.SkillRecharge)
        {
            StartCoroutine(Recharge());
        }
    }

    /// <summary>
    /// Waits four frames, then clears the countdown texts of skills 0–2 that are cooling down and
    /// posts USE_SKILL_3 so the skill side can apply the recharge.
    /// </summary>
    public IEnumerator Recharge()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // Each skill is handled only if its cooldown flag is set and its left text exists; the
        // gauge coroutines are not stopped here.
        if (O_SkillManager.isNowApplySkill0CoolTime && skillCooltimeTextLeft[(int)Skill_Type.SKILL0] != null)
        {
            StopCoroutine(cooltimeIconCor[(int)Skill_Type.SKILL0]);
            skillCooltimeTextLeft[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
            skillCooltimeTextRight[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
            skillCooltimeTextMiddle[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
        }
        if (O_SkillManager.isNowApplySkill1CoolTime && skillCooltimeTextLeft[(int)Skill_Type.SKILL1] != null)
        {
            StopCoroutine(cooltimeIconCor[(int)Skill_Type.SKILL1]);
            skillCooltimeTextLeft[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
            skillCooltimeTextRight[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
            skillCooltimeTextMiddle[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
        }
        if (O_SkillManager.isNowApplySkill2CoolTime && skillCooltimeTextLeft[(int)Skill_Type.SKILL2] != null)
        {
            StopCoroutine(cooltimeIconCor[(int)Skill_Type.SKILL2]);
            skillCooltimeTextLeft[(int)Skill_Type.SKILL2].gameObject.SetActive(false);
            skillCooltimeTextRight[(int)Skill_Type.SKILL2].gameObject.SetActive(false);
            skillCooltimeTextMiddle[(int)Skill_Type.SKILL2].gameObject.SetActive(false);
        }
        

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_3, this, null);

    }


    /// <summary>
    /// Restarts every skill's gauge on each enable, since OnDisable stops all coroutines and hides
    /// the countdown texts.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < skillIconCor.Length; i++)
        {
            if (skillIconCor[i] != null)
            {
                StopCoroutine(skillIconCor[i]);
            }

            skillIconCor[i] = StartCoroutine(UpdateSkillIconCor(i));
        }
    }

    /// <summary>
    /// Stops both gauge and countdown coroutines; the stored handles are left in the arrays and are
    /// stopped again harmlessly on the next restart.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();

        for(int i = 0; i < skillCooltimeTextLeft.Length; i++)
        {
            skillCooltimeTextLeft[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < skillCooltimeTextRight.Length; i++)
        {
            skillCooltimeTextRight[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < skillCooltimeTextMiddle.Length; i++)
        {
            skillCooltimeTextMiddle[i].gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Counts the remaining time down in whole seconds as minutes and seconds, hiding all three
    /// texts at the end; a time of zero or less hides them at once.
    /// </summary>
    public IEnumerator StartCooltimeTimer(int tmpIndex, float tmpTime)
    {
        if(tmpTime > 0f)
        {
            skillCooltimeTextLeft[tmpIndex].gameObject.SetActive(true);
            skillCooltimeTextRight[tmpIndex].gameObject.SetActive(true);
            skillCooltimeTextMiddle[tmpIndex].gameObject.SetActive(true);

            // The fractional part becomes the first wait so later ticks land on whole seconds;
            // e.g. 65.4 gives a 0.4 s first wait and timer 66.
            float tmp = tmpTime - (Mathf.Floor(tmpTime));
            float timer = Mathf.Ceil(tmpTime);
            float tmp60 = 1f / 60f;
            while (true)
            {
                // Multiplying by 1/60 and flooring gives the minutes: timer 66 gives 1, leaving 6
                // seconds, shown as "1" and "06".
                float tmp1 = Mathf.Floor(timer * tmp60);
                skillCooltimeTextLeft[tmpIndex].text = tmp1.ToString();
                float tmp2 = timer - (tmp1 * 60);
                if (tmp2 < 10f)
                {
                    skillCooltimeTextRight[tmpIndex].text = "0" + (timer - (tmp1 * 60)).ToString();
                }
                else
                {
                    skillCooltimeTextRight[tmpIndex].text = (timer - (tmp1 * 60)).ToString();
                }

                // The value shown is decremented before the wait, so after the first short wait
                // each later value stays up for a full second.
                timer--;
                yield return new WaitForSeconds(tmp);

                // From the second tick on the wait is one second; a whole-number start has a zero
                // first wait, so its first value is replaced almost at once.
                tmp = 1f;

                // The last value shown is 1 second; once timer reaches 0 the loop ends and the
                // texts are hidden.
                if(Mathf.Floor(timer) <= 0f)
                {
                    break;
                }
            }

            skillCooltimeTextLeft[tmpIndex].gameObject.SetActive(false);
            skillCooltimeTextRight[tmpIndex].gameObject.SetActive(false);
            skillCooltimeTextMiddle[tmpIndex].gameObject.SetActive(false);
            cooltimeIconCor[tmpIndex] = null;
        }
        else
        {
            skillCooltimeTextLeft[tmpIndex].gameObject.SetActive(false);
            skillCooltimeTextRight[tmpIndex].gameObject.SetActive(false);
            skillCooltimeTextMiddle[tmpIndex].gameObject.SetActive(false);
            cooltimeIconCor[tmpIndex] = null;
        }
    }



    /// <summary>
    /// Sets one skill's icon from the current flags and finish times and drains its gauge until the
    /// remaining time goes below zero, then clears its own slot in skillIconCor.
    /// </summary>
    public IEnumerator UpdateSkillIconCor(int tmpSkillIndex)
    {
        // Skill 3 is unlocked only while at least one of skills 0–2 is cooling down and skill 3
        // itself is not.
        if (O_SkillManager.isNowApplySkill0CoolTime || O_SkillManager.isNowApplySkill1CoolTime || O_SkillManager.isNowApplySkill2CoolTime)
        {
            if (!O_SkillManager.isNowApplySkill3CoolTime)
            {
                skillIconCooltimeGaugeList[(int)Skill_Type.SKILL3].gameObject.SetActive(false);
                skillIconCooltimeGaugeList[(int)Skill_Type.SKILL3].fillAmount = 1f;
                skillIconButtonList[(int)Skill_Type.SKILL3].interactable = true;
            }
        }

        // The converse case locks skill 3: no other skill cooling down, or skill 3 on its own
        // cooldown.
        if ((!O_SkillManager.isNowApplySkill0CoolTime && !O_SkillManager.isNowApplySkill1CoolTime && !O_SkillManager.isNowApplySkill2CoolTime) || O_SkillManager.isNowApplySkill3CoolTime)
        {
            skillIconButtonList[(int)Skill_Type.SKILL3].interactable = false;
        }


        M_DataManager tmpDataManager = M_DataManager.Instance;

       // Skills 0 and 1 have effect, cooldown and ready branches; skill 2 has no effect phase;
       // skill 3 uses a fixed cooldown length.
       switch (tmpSkillIndex)
        {
            case (int)Skill_Type.SKILL0:
                // The effect phase is checked before the cooldown phase, so a skill with both
                // flags set shows its effect gauge.
                if (O_SkillManager.isNowApplySkill0)
                {

                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(true);
                    skillIconButtonList[tmpSkillIndex].interactable = false;

                    // Remaining seconds come from the stored finish time minus the unbiased clock,
                    // so the gauge continues correctly after a restart or a pause.
                    float tmp = (float)(tmpDataManager.dbUser.skillFinishTime[(int)Skill_Type.SKILL0] - UnbiasedTime.Instance.Now()).TotalSeconds;

                    // Skill levels start at 1, so level n reads element n-1 of the effect time
                    // table; level 0 would index out of range.
                    float tmpBottom = 1f / tmpDataManager.skillInfo[tmpSkillIndex].skillEffectTime[tmpDataManager.dbUser.nowSkillLevel[tmpSkillIndex] - 1];

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                    }
                    // The countdown text runs as its own coroutine from the same remaining time
                    // while this one drains the gauge.
                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));
                    yield return null;

                    // Fill is remaining divided by the full duration; e.g. a 30 s effect with 12 s
                    // left starts at 0.4 and falls to 0 as deltaTime is subtracted.
                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconEffectGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }

                }
                else if (O_SkillManager.isNowApplySkill0CoolTime)
                {
                    // The cooldown gauge replaces the effect gauge, and the button stays locked
                    // until a later run finds no flag set.
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(true);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
                    skillIconButtonList[tmpSkillIndex].interactable = false;


                    // Same timing as the effect phase, but with the cooldown finish time and the
                    // level's cooldown length.
                    float tmp = (float)(tmpDataManager.dbUser.skillCooltimeFinishTime[(int)Skill_Type.SKILL0] - UnbiasedTime.Instance.Now()).TotalSeconds;
                    float tmpBottom = 1f / tmpDataManager.skillInfo[tmpSkillIndex].skillCooltime[tmpDataManager.dbUser.nowSkillLevel[tmpSkillIndex] - 1];

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                    }

                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));


                    yield return null;
                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }

                }
                else
                {
                    // Ready state: both gauges hidden, the cooldown fill reset to full for its
                    // next use, button unlocked and any countdown stopped and cleared.
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL0].gameObject.SetActive(false);
                    skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = 1f;
                    skillIconButtonList[tmpSkillIndex].interactable = true;

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                        cooltimeIconCor[tmpSkillIndex] = null;
                    }


                    skillCooltimeTextLeft[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextRight[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextMiddle[tmpSkillIndex].gameObject.SetActive(false);
                }


                break;

            case (int)Skill_Type.SKILL1:
                // Skill 1 follows the same three branches as skill 0 with its own flags and finish
                // times.
                if (O_SkillManager.isNowApplySkill1)
                {

                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(true);
                    skillIconButtonList[tmpSkillIndex].interactable = false;

                    float tmp = (float)(tmpDataManager.dbUser.skillFinishTime[(int)Skill_Type.SKILL1] - UnbiasedTime.Instance.Now()).TotalSeconds;
                    float tmpBottom = 1f / tmpDataManager.skillInfo[tmpSkillIndex].skillEffectTime[tmpDataManager.dbUser.nowSkillLevel[tmpSkillIndex] - 1];

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                    }
                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));

                    yield return null;

                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconEffectGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }

                }
                else if (O_SkillManager.isNowApplySkill1CoolTime)
                {
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(true);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
                    skillIconButtonList[tmpSkillIndex].interactable = false;


                    float tmp = (float)(tmpDataManager.dbUser.skillCooltimeFinishTime[(int)Skill_Type.SKILL1] - UnbiasedTime.Instance.Now()).TotalSeconds;
                    float tmpBottom = 1f / tmpDataManager.skillInfo[tmpSkillIndex].skillCooltime[tmpDataManager.dbUser.nowSkillLevel[tmpSkillIndex] - 1];

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                    }

                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));

                    yield return null;
                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }


                }
                else
                {
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
                    skillIconEffectGaugeList[(int)Skill_Type.SKILL1].gameObject.SetActive(false);
                    skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = 1f;
                    skillIconButtonList[tmpSkillIndex].interactable = true;

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                        cooltimeIconCor[tmpSkillIndex] = null;
                    }

                    skillCooltimeTextLeft[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextRight[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextMiddle[tmpSkillIndex].gameObject.SetActive(false);

                }
                break;

            case (int)Skill_Type.SKILL2:
                // Skill 2 only has a cooldown phase and a ready phase; its effect gauge is never
                // touched.
                if (O_SkillManager.isNowApplySkill2CoolTime)
                {
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL2].gameObject.SetActive(true);
                    skillIconButtonList[tmpSkillIndex].interactable = false;
                    float tmp = (float)(tmpDataManager.dbUser.skillCooltimeFinishTime[(int)Skill_Type.SKILL2] - UnbiasedTime.Instance.Now()).TotalSeconds;
                    float tmpBottom = 1f / tmpDataManager.skillInfo[tmpSkillIndex].skillCooltime[tmpDataManager.dbUser.nowSkillLevel[tmpSkillIndex] - 1];

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                    }

                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));
                    yield return null;
                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }

                }
                else
                {
                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL2].gameObject.SetActive(false);
                    skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = 1f;
                    // When ready, skill 2 is usable only while the player holds at least
                    // VarList.skill2RequireGem gems.
                    skillIconButtonList[tmpSkillIndex].interactable = M_DataManager.Instance.dbUser.nowGem >= VarList.skill2RequireGem;


                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                        cooltimeIconCor[tmpSkillIndex] = null;
                    }

                    skillCooltimeTextLeft[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextRight[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextMiddle[tmpSkillIndex].gameObject.SetActive(false);
                }

                break;
            case (int)Skill_Type.SKILL3:
                // Skill 3 leaves its button's interactable state to the checks at the top of this
                // coroutine.
                if (O_SkillManager.isNowApplySkill3CoolTime)
                {
                    // A zero-duration DOFade sets the alpha immediately instead of animating it.
                    skill3cooltimeText1.DOFade(0.2f, 0f);
                    skill3cooltimeText2.DOFade(0.2f, 0f);


                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL3].gameObject.SetActive(true);

                    skillIconButtonList[tmpSkillIndex].interactable = false;

                    float tmp = (float)(tmpDataManager.dbUser.skillCooltimeFinishTime[(int)Skill_Type.SKILL3] - UnbiasedTime.Instance.Now()).TotalSeconds;
                    // The gauge divisor is the fixed VarList.skillRechargeCooltime instead of a
                    // per-level table value.
                    float tmpBottom = 1f / VarList.skillRechargeCooltime;

                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                        
                    }

                    cooltimeIconCor[tmpSkillIndex] = StartCoroutine(StartCooltimeTimer(tmpSkillIndex, tmp));
                   
                    yield return null;

                    while (tmp >= 0f)
                    {
                        tmp -= Time.deltaTime;
                        skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = tmp * tmpBottom;

                        yield return null;
                    }

                }
                else
                {
                    // Ready state for skill 3 restores full text alpha and hides its cooldown
                    // gauge.
                    skill3cooltimeText1.DOFade(1f, 0f);
                    skill3cooltimeText2.DOFade(1f, 0f);

                    skillIconCooltimeGaugeList[(int)Skill_Type.SKILL3].gameObject.SetActive(false);
                    skillIconCooltimeGaugeList[tmpSkillIndex].fillAmount = 1f;


                    if (cooltimeIconCor[tmpSkillIndex] != null)
                    {
                        StopCoroutine(cooltimeIconCor[tmpSkillIndex]);
                        cooltimeIconCor[tmpSkillIndex] = null;
                    }

                    skillCooltimeTextLeft[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextRight[tmpSkillIndex].gameObject.SetActive(false);
                    skillCooltimeTextMiddle[tmpSkillIndex].gameObject.SetActive(false);
                }
                break;
        }

       
        // Reached after a gauge drains or a ready state is set; the icon is not switched back
        // here, so the ready look comes from a later run once the flags are cleared.
        skillIconCor[tmpSkillIndex] = null;
    }


    
    /// <summary>
    /// Restarts the gauge for one skill index, as posted with UPDATE_SKILL_ICON_GAUGE.
    /// </summary>
    private void OnUpdateSkillIconGauge(int tmpSkillIndex)
    {
        // StartCoroutine cannot run on an inactive object, so updates while hidden are dropped;
        // OnEnable restarts every skill anyway.
        if (gameObject.activeInHierarchy)
        {
            if (skillIconCor[tmpSkillIndex] != null)
            {
                StopCoroutine(skillIconCor[tmpSkillIndex]);
            }
           

            skillIconCor[tmpSkillIndex] = StartCoroutine(UpdateSkillIconCor(tmpSkillIndex));
        }
    }
    /// <summary>
    /// Skills 0–2 post their use event; skill 3 goes through the UI manager's reward click instead.
    /// </summary>
    public void ClickUseSkill(int tmpSkillIndex)
    {
        switch (tmpSkillIndex)
        {
            case (int)Skill_Type.SKILL0:
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_0, this, null);
                break;

            case (int)Skill_Type.SKILL1:
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_1, this, null);
                break;

            case (int)Skill_Type.SKILL2:
                M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.USE_SKILL_2, this, null);
                break;
            case (int)Skill_Type.SKILL3:
                uiManager.ClickReward((int)RewardType.SkillRecharge);
                break;

        }

        // Both achievement counters go up by one for every call, whatever the index and before any
        // skill 3 reward is granted.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new KeyValuePair<int,int > ((int)AchievementType.USE_SKILL,1));
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>((int)DayAchievementType.USE_SKILL, 1));

    }
}
