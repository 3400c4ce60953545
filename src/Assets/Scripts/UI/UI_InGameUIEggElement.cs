/*
 * Shows one nest's hatching egg in a UI element. Init fills the name, egg sprite and ad/gem
 * reduction labels from the nest's activeEggIndex. StartTimerCor then either starts a
 * once-per-second countdown that shrinks a gauge, or enables the hatch button when time is up. The
 * countdown hands back to the ready state when it reaches zero. ClickHatch posts a CREATE_ANIMAL
 * event at the nest's position and tells the nest to finish hatching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Facebook.Unity;
using NorvelixLibrary;

public class UI_InGameUIEggElement : MonoBehaviour
{
    public Text eggAdsReduceSec;
    public Text eggGemReduceSec;
    public Text eggGemRequireCount;

    public Text eggElementTimeText;
    public Text eggElementNameText;

    public Image eggElementNestImage;
    public Image eggElementEggImage;

    public Image eggElementGaugeFront;
    /// <summary>
    /// Full gauge width read in Awake and treated as 100% of the hatch time.
    /// </summary>
    public float eggElementGaugeFrontFirstWidth;

    public GameObject eggElementHatchButton;
    public GameObject eggElementAdsButton;
    public GameObject eggElementGemButton;

    O_Nest nowNest;

    private void Awake()
    {
        eggElementGaugeFrontFirstWidth = eggElementGaugeFront.rectTransform.rect.width;
    }

    public void Init(O_Nest param) 
    {
        // Stops a countdown still running for a previously shown nest before binding to the new
        // one.
        StopAllCoroutines();
        eggElementNameText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + param.activeEggIndex) + LocalizationManager.instance.GetLocalizedValue("둥지");
        eggElementEggImage.sprite = UI_InGameUIManager.EggSprite[param.activeEggIndex];

        nowNest = param;

        eggAdsReduceSec.text = "-" + VarList.eggAdsReduceSec + LocalizationManager.instance.GetLocalizedValue("초");
        eggGemReduceSec.text = "-" + VarList.eggGemReduceSec + LocalizationManager.instance.GetLocalizedValue("초");
        eggGemRequireCount.text = VarList.eggGemRequireCount.ToString();
    }

    public void StartTimerCor()
    {
        HatchButtonActiveControl();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public IEnumerator HatchTimeShow()
    {
        // This is the reciprocal of the total hatch time, so the width is fullWidth × remaining /
        // total. For example, 15 seconds left of 60 with a full width of 200 gives 50.
        float tmpTime = 1f / M_DataManager.Instance.mixRecipeInfo[nowNest.activeEggIndex].hatchSpendSeconds;
        while (true)
        {
            System.TimeSpan tmpRemainTime = nowNest.hatchEggTime - UnbiasedTime.Instance.Now();
            if (tmpRemainTime.TotalSeconds > 0)
            {
                eggElementGaugeFront.rectTransform.sizeDelta = new Vector2(eggElementGaugeFrontFirstWidth * 
                    ((float)tmpRemainTime.TotalSeconds * tmpTime), eggElementGaugeFront.rectTransform.rect.height);
                // Rounding up means a remaining 0.3 seconds shows as 1 rather than 0.
                eggElementTimeText.text = Mathf.Ceil((float)tmpRemainTime.TotalSeconds) + " " + LocalizationManager.instance.GetLocalizedValue("초");
            }
            else
            {
                eggElementTimeText.text = "0 " + LocalizationManager.instance.GetLocalizedValue("초");
                // Re-checks the time and switches to the ready display with the hatch button
                // enabled.
                HatchButtonActiveControl();
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    public void HatchButtonActiveControl()
    {
        // While time remains, the hatch button is visible but cannot be pressed, and the countdown
        // coroutine drives the display.
        if ((nowNest.hatchEggTime - UnbiasedTime.Instance.Now()).TotalSeconds > 0)
        {   
            StartCoroutine(HatchTimeShow());
            eggElementHatchButton.SetActive(true);
            eggElementHatchButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            eggElementTimeText.text = LocalizationManager.instance.GetLocalizedValue("업적완료");
            eggElementGaugeFront.rectTransform.sizeDelta = new Vector2(0, eggElementGaugeFront.rectTransform.rect.height);
            eggElementHatchButton.SetActive(true);
            eggElementHatchButton.GetComponent<Button>().interactable = true;
        }
    }

    public void ClickHatch()
    {
        // The new creature is of type SPECIAL. The current count of active SPECIAL lives and the
        // nest's egg index are passed into CreateLive.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.SPECIAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.SPECIAL].Count,
                                                        nowNest.activeEggIndex, nowNest.trans.position, true, false));
       
        nowNest.FinishHatch();
    }
}
