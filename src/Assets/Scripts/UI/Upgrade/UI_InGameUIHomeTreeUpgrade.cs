/*
 * The row that raises the home tree level itself. The cost from level L is
 * homeTreeLevelUpRequireCoin[L-1], and the row counts as maxed once L reaches that array's length,
 * so an array of n costs lets the level climb to n. A click posts the negative cost, saves L+1,
 * refreshes the row, then posts LEVEL_UP.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUIHomeTreeUpgrade : P_InGameUpgradeTapElement
{
    public override void Start()
    {
        Init(null, LiveType.NONE, -1);

        InitEventListener();

        OnAfterGainCoin();
    }

    public override void ButtonCoinActiveControl()
    {
        Keiwando.BigInteger.BigInteger nowCoin = dataManager.dbUser.nowCoin;
        int nowHomeTreeLevel = dataManager.dbUser.nowHomeTreeLevel;
        J_HomeTreeInfo tmpHomeTreeInfo = dataManager.homeTreeInfo;

        // With a cost array of length 3, level 3 disables the button and shows the max texts.
        if (nowHomeTreeLevel < tmpHomeTreeInfo.homeTreeLevelUpRequireCoin.Length)
        {
            if (nowCoin < tmpHomeTreeInfo.homeTreeLevelUpRequireCoin[nowHomeTreeLevel - 1])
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
            elementListButton.interactable = false;
        }
    }

    public override void ClickUpgrade()
    {
        M_SoundManager.Instance.click.Play();
        // The cost is indexed by the level before it is raised, so this must run before
        // OnUpdateNowHomeTreeLevel.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, -(float)dataManager.homeTreeInfo.homeTreeLevelUpRequireCoin[dataManager.dbUser.nowHomeTreeLevel - 1]);
        dataManager.OnUpdateNowHomeTreeLevel(dataManager.dbUser.nowHomeTreeLevel + 1);
        UpdateInfo();
        ButtonCoinActiveControl();

        // LEVEL_UP is posted last, once the saved level and this row's own display are already up
        // to date.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.LEVEL_UP, this, null);
    }

    public override void UpdateInfo()
    {
        int nowHomeTreeLevel = dataManager.dbUser.nowHomeTreeLevel;
        J_HomeTreeInfo tmpHomeTreeInfo = dataManager.homeTreeInfo;

        if (nowHomeTreeLevel < tmpHomeTreeInfo.homeTreeLevelUpRequireCoin.Length)
        {
            // Shows the current level, the description, the next level and the cost of reaching
            // it.
            UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowHomeTreeLevel, LocalizationManager.instance.GetLocalizedValue("홈트리설명"),
                LocalizationManager.instance.GetLocalizedValue("레벨") + " " + (nowHomeTreeLevel + 1), tmpHomeTreeInfo.homeTreeLevelUpRequireCoin[nowHomeTreeLevel - 1].ToString());
        }
        else
        {
            UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowHomeTreeLevel, LocalizationManager.instance.GetLocalizedValue("홈트리설명"),
                LocalizationManager.instance.GetLocalizedValue("최대"), LocalizationManager.instance.GetLocalizedValue("최대"));
        }
    }
}
