/*
 * Drives one row of the daily achievement list. It reads the row's definition from
 * dataManager.dayAchievementInfo and the player's progress from dbUser.nowDayAchievementProgress,
 * both at achievementIndex. UpdateAchievement adds progress and then redraws. UpdateInfo chooses
 * between the gauge view and the completed view. ClickComplete posts the reward, carries surplus
 * progress over, updates the level through the data manager and redraws. Only level 0 shows a
 * gauge, and any level of 1 or more counts as complete, so a daily achievement has a single stage
 * to claim. Claiming any daily achievement other than index 6 also posts one point of progress to
 * daily achievement 6.
 */
using UnityEngine;

public class UI_InGameAchievementPanelElementDay : UI_InGameAchievementPanelElement
{
    public override void UpdateInfo()
    {
        J_AchievementInfo tmpElementInfo = dataManager.dayAchievementInfo[achievementIndex];
        int tmpNowLevel = dataManager.dbUser.nowDayAchievementProgress[achievementIndex].nowLevel;
        int tmpNowAchievementValue = dataManager.dbUser.nowDayAchievementProgress[achievementIndex].nowProgressValue;

        // At level 1 or higher the row hides the gauge and reward texts and disables the button.
        // It also clears isNowPossibleReward, so the parent's IsNew no longer counts this row.
        if (tmpNowLevel >= 1)  //마지막 단계 일때
        {
            elementListGaugeFront.transform.parent.gameObject.SetActive(false);
            elementListButton.interactable = false;

            elementListTitleText.text = LocalizationManager.instance.GetLocalizedValue("일일업적이름" + achievementIndex);
            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("업적완료");
            isNowPossibleReward = false;
            elementListButtonRewardText.gameObject.SetActive(false);
            elementListButtonText.gameObject.SetActive(false);

            // The pop-in coroutine starts only while completeImage is still inactive, which is the
            // first redraw after completion. Later redraws just pin the scale at one, so the
            // animation is not replayed.
            if (!completeImage.gameObject.activeSelf)
            {
                StartCoroutine(CompleteShowCor());
            }
            else
            {
                completeImage.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // In this branch tmpNowLevel is below 1, and it indexes both aimValue and
            // rewardAmount.
            int tmpAimValue = tmpElementInfo.aimValue[tmpNowLevel];
            // Float division gives the gauge fill. Progress may exceed the aim: 7 of 5 gives 1.4,
            // which is clamped to 1 below.
            float tmpAimRate = (float)tmpNowAchievementValue / tmpAimValue;

            if (tmpAimRate > 1)
            {
                tmpAimRate = 1;
            }

            elementListGaugeFront.transform.parent.gameObject.SetActive(true);
            elementListGaugeFront.fillAmount = tmpAimRate;
            elementListTitleText.text = LocalizationManager.instance.GetLocalizedValue("일일업적이름" + achievementIndex);
            elementListGaugeText.text = tmpNowAchievementValue + "/" + tmpAimValue;
            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("일일업적설명앞" + achievementIndex) + tmpAimValue + LocalizationManager.instance.GetLocalizedValue("일일업적설명뒤" + achievementIndex);

            // The row becomes claimable once progress reaches the aim. The button state, its label
            // and isNowPossibleReward all follow this one test.
            if (tmpNowAchievementValue >= tmpAimValue)      //타겟업적을 달성했을 때
            {
                elementListButton.interactable = true;
                elementListButtonText.text = LocalizationManager.instance.GetLocalizedValue("달성하기");
                isNowPossibleReward = true;
            }
            else
            {
                elementListButton.interactable = false;
                elementListButtonText.text = LocalizationManager.instance.GetLocalizedValue("보상");
                isNowPossibleReward = false;
            }

            // Heart rewards scale with the square of one less than
            // homeTreeLevelUsingDayAchievement. A base of 10 at tree level 4 shows 10 × 3 × 3 =
            // 90, and at tree level 1 the shown reward is 0. ClickComplete posts the same formula.
            if (isHeartReward)
            {
                elementListButtonRewardText.text = (dataManager.dayAchievementInfo[achievementIndex].rewardAmount[tmpNowLevel] * (dataManager.dbUser.homeTreeLevelUsingDayAchievement - 1) * (dataManager.dbUser.homeTreeLevelUsingDayAchievement - 1)).ToString();
            }
            else
            {
                elementListButtonRewardText.text = dataManager.dayAchievementInfo[achievementIndex].rewardAmount[tmpNowLevel].ToString();
            }
            elementListButtonRewardText.gameObject.SetActive(true);
            elementListButtonText.gameObject.SetActive(true);
            // Hiding completeImage here lets the completed branch detect a fresh completion and
            // play its animation.
            completeImage.gameObject.SetActive(false);
        }
    }

    public override void UpdateAchievement(int param)
    {
        J_ActiveAchievementInfo tmpInfo = dataManager.dbUser.nowDayAchievementProgress[achievementIndex];
        // The compound assignment yields the sum as the new value: progress 3 plus param 2 gives
        // 5, which is handed to the data manager before the redraw.
        int tmpNewProgressValue = tmpInfo.nowProgressValue += param;
        dataManager.OnUpdateNowDayAchievementProgress_ProgressValue(achievementIndex, tmpNewProgressValue);

        UpdateInfo();
    }

    public override void ClickComplete()
    {
        M_SoundManager.Instance.gain.Play();

        // The level and aim are read before any update, so the reward and the carry-over both use
        // the stage being claimed.
        int tmpNowLevel = dataManager.dbUser.nowDayAchievementProgress[achievementIndex].nowLevel;
        // Surplus progress is kept: progress 7 against an aim of 5 stores 2.
        int tmpUpdateAchievementProgressValue = dataManager.dbUser.nowDayAchievementProgress[achievementIndex].nowProgressValue - dataManager.dayAchievementInfo[achievementIndex].aimValue[tmpNowLevel];

        if (isHeartReward)
        {
            // This is the same heart formula UpdateInfo shows, cast to float for the coin
            // notification. Gem rewards pass rewardAmount unchanged.
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)(dataManager.dayAchievementInfo[achievementIndex].rewardAmount[tmpNowLevel] * (dataManager.dbUser.homeTreeLevelUsingDayAchievement - 1) * (dataManager.dbUser.homeTreeLevelUsingDayAchievement - 1)));
        }
        else
        {
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, this, dataManager.dayAchievementInfo[achievementIndex].rewardAmount[tmpNowLevel]);
        }

        dataManager.OnUpdateNowDayAchievementProgress_ProgressValue(achievementIndex, tmpUpdateAchievementProgressValue);
        // Progress and level are written before UpdateInfo, so the redraw reads the claimed state.
        dataManager.OnUpdateNowDayAchievementProgress_Level(achievementIndex);

        UpdateInfo();

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this, null);

        // Index 6 is excluded, so claiming it never posts progress to itself.
        if (achievementIndex != 6)
        {
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new System.Collections.Generic.KeyValuePair<int, int>(6, 1));
        }
    }
}
