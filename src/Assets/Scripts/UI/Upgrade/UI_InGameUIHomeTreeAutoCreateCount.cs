/*
 * Upgrade row for the home tree's auto-create level. Start sets up the base element with no
 * target, registers listeners and runs the coin check once. The button is enabled only below the
 * final cap, below the cap for the current home tree level, and with enough coins. ClickUpgrade
 * spends the cost through the coin UI event, raises the level, refreshes the text and button, and
 * then posts SET_AUTO_SPEED.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUIHomeTreeAutoCreateCount : P_InGameUpgradeTapElement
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
        int nowUpgradeLevel = dataManager.dbUser.nowHomeTreeAutoCreateLevel;
        J_HomeTreeInfo tmpHomeTreeInfo = dataManager.homeTreeInfo;

        // nowHomeTreeLevel is used as 1-based, so level 1 reads entry 0. It must be at least 1 and
        // no larger than the array length.
        int homeTreeNowRequireLevel = tmpHomeTreeInfo.autoCreateRequireHomeTreeLevel[dataManager.dbUser.nowHomeTreeLevel - 1];

        // The final cap is read from autoCreateRequireHomeTreeLevel at the last index of
        // maxCreateCountRequireHomeTreeLevel, so that array must not be longer than this one.
        if (nowUpgradeLevel < tmpHomeTreeInfo.autoCreateRequireHomeTreeLevel[tmpHomeTreeInfo.maxCreateCountRequireHomeTreeLevel.Length - 1])
        {
            if (nowCoin < VarList.GetAutoCreateUpgradeRequireCoin() || nowUpgradeLevel >= homeTreeNowRequireLevel)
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
        // The cost is posted as a negative float so the coin UI subtracts it, and it is read
        // before the level is raised.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, -(float)VarList.GetAutoCreateUpgradeRequireCoin());
        dataManager.OnUpdateNowHomeTreeAutoCreateLevel(dataManager.dbUser.nowHomeTreeAutoCreateLevel + 1);
        UpdateInfo();
        ButtonCoinActiveControl();

        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_AUTO_SPEED, this, null);
    }

    public override void UpdateInfo()
    {
        int nowUpgradeLevel = dataManager.dbUser.nowHomeTreeAutoCreateLevel;
        J_HomeTreeInfo tmpHomeTreeInfo = dataManager.homeTreeInfo;

        int homeTreeNowRequireLevel = tmpHomeTreeInfo.autoCreateRequireHomeTreeLevel[dataManager.dbUser.nowHomeTreeLevel - 1];

        if (nowUpgradeLevel < tmpHomeTreeInfo.autoCreateRequireHomeTreeLevel[tmpHomeTreeInfo.maxCreateCountRequireHomeTreeLevel.Length - 1])
        {
            if (nowUpgradeLevel < homeTreeNowRequireLevel)
            {
                // Below both caps, the third text shows the per-level reduction in seconds. At the
                // current tree's cap it asks for home tree level nowHomeTreeLevel + 1, and past
                // the final cap both the effect and the cost show the max text.
                UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowUpgradeLevel, LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate().ToString() +
                    " " + LocalizationManager.instance.GetLocalizedValue("초"), "-" + tmpHomeTreeInfo.autoCreateEffectRise + " " + LocalizationManager.instance.GetLocalizedValue("초"), 
                    VarList.GetAutoCreateUpgradeRequireCoin().ToString());
            }
            else
            {
                UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowUpgradeLevel, LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate().ToString() +
                " " + LocalizationManager.instance.GetLocalizedValue("초"), LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") +
                (dataManager.dbUser.nowHomeTreeLevel + 1) + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"), VarList.GetAutoCreateUpgradeRequireCoin().ToString());
            }
        }
        else
        {
            UpdateInfoText(LocalizationManager.instance.GetLocalizedValue("레벨") + " " + nowUpgradeLevel, LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate().ToString() +
                " " + LocalizationManager.instance.GetLocalizedValue("초"), LocalizationManager.instance.GetLocalizedValue("최대"), LocalizationManager.instance.GetLocalizedValue("최대"));
        }
    }
}
