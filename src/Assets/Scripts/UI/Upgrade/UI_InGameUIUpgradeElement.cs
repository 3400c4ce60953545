/*
 * Upgrade row for one living type and index, built on the shared tap element base and its
 * inherited fields. SPECIAL entries cost gems and show the gem icon; the other types cost coins
 * held as a BigInteger and show the heart icon. A click charges the cost for the current level
 * through a UI gain event, raises the level and then refreshes the texts and the button's
 * interactable state.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary;
using Keiwando.BigInteger;
using System.Collections.Generic;


public class UI_InGameUIUpgradeElement : P_InGameUpgradeTapElement
{

    public GameObject heartImage;
    public GameObject gemImage;

    /// <summary>
    /// Enables the button only when the balance covers the cost for the current level; there is no
    /// balance check in ClickUpgrade beyond this.
    /// </summary>
    public override void ButtonCoinActiveControl()
    {
        if (liveType == LiveType.SPECIAL)
        {
            int nowHave = dataManager.dbUser.nowGem;
            int nowLevel = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];

            if (nowHave < VarList.GetUpgradeRequireGem(liveType, liveIndex, nowLevel))
            {
                elementListButton.interactable = false;
            }
            else
            {
                elementListButton.interactable = true;
            }
        }
        else
        {
            BigInteger nowHave = dataManager.dbUser.nowCoin;
            int nowLevel = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];


            if (nowHave < VarList.GetUpgradeRequireCoin(liveType, liveIndex, nowLevel))
            {
                elementListButton.interactable = false;
            }
            else
            {
                elementListButton.interactable = true;
            }
        }

    }

    public override void ClickUpgrade()
    {
        M_SoundManager.Instance.click.Play();


        // The cost is read before the level is raised and sent as a negative gain, so the amount
        // charged matches the level being left.
        if (liveType == LiveType.SPECIAL) M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.GetUpgradeRequireGem(liveType, liveIndex, dataManager.dbUser.nowLiveLevel[liveType][liveIndex]));
        else M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, -(float)VarList.GetUpgradeRequireCoin(liveType, liveIndex, dataManager.dbUser.nowLiveLevel[liveType][liveIndex]));

        // Level is stored through M_DataManager before LEVEL_UP_LIVE is posted, so listeners see
        // the new level.
        int tmpLevel = dataManager.dbUser.nowLiveLevel[liveType][liveIndex] + 1;
        M_DataManager.Instance.OnUpdateNowLiveLevel(liveType, liveIndex, tmpLevel);

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, this, new KeyValuePair<LiveType, int>(liveType, liveIndex));
     

        // Refreshes the texts first, then the button state for the new level's cost.
        UpdateInfo();
        ButtonCoinActiveControl();

    }

    public override void UpdateInfo()
    {
        string tmpString = string.Empty;
        // The prefix chosen here is joined with liveIndex to form the localization key for the
        // name, e.g. index 3 gives the prefix followed by "3".
        switch (liveType)
        {
            case LiveType.ANIMAL:
                tmpString = "동물이름";
                break;
            case LiveType.FISH:
                tmpString = "물고기이름";
                break;
            case LiveType.SPECIAL:
                tmpString = "부화이름";
                break;
        }


        J_LiveInfo tmpLiveinfo = dataManager.liveInfo[liveType][liveIndex];
        int nowLevel = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];
        // Percentage bonus from the entry's happyObjectIndex, applied to the production value
        // below.
        float tmpBonusPercent = O_GameFlow.Instance.GetBonusCoinPercent(dataManager.liveInfo[liveType][liveIndex].happyObjectIndex);


        elementListLevelText.text = LocalizationManager.instance.GetLocalizedValue("레벨") +" "+ nowLevel +" "+ LocalizationManager.instance.GetLocalizedValue(tmpString + liveIndex);

        // Production times (1 + bonus/100), floored to two decimals; e.g. 12.345 with a 20 bonus
        // gives 14.814, shown as 14.81.
        elementListHeartText.text = (Mathf.Floor(VarList.GetCreateCoin(liveType, liveIndex, nowLevel) * (1 + tmpBonusPercent * 0.01f ) * 100f) / 100f).ToString();

        elementListTimeText.text = "/" + tmpLiveinfo.createCoinDelayTime.ToString();

        // The per-level rise is also floored to two decimals, e.g. 0.456 shows as 0.45.
        elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("생산량")+" +" + (Mathf.Floor(tmpLiveinfo.createCoinRiseAmount * 100f) * 0.01f);

        elementListBonusText.text = "+" + tmpBonusPercent + "%";


        // The cost text and icon follow the same gem or coin split as the button check.
        if (liveType == LiveType.SPECIAL)
        {
            elementListButtonCoinText.text = VarList.GetUpgradeRequireGem(liveType, liveIndex, nowLevel).ToString();
            gemImage.SetActive(true);
            heartImage.SetActive(false);
        }
        else
        {
            elementListButtonCoinText.text = VarList.GetUpgradeRequireCoin(liveType, liveIndex, nowLevel).ToString();
            gemImage.SetActive(false);
            heartImage.SetActive(true);

        }
    }

    public void ClickInfo()
    {
        M_SoundManager.Instance.click.Play();
        // Sends this entry's info object along with the book event.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CLICK_SHOW_BOOK, this, dataManager.liveInfo[liveType][liveIndex]);


    }
}
