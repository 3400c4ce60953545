// Tree row: max fish count
public class UI_InGameUIHomeTreeMaxFishCount : P_InGameHomeTreeStatUpgradeTapElement
{
    /// <summary>
    /// The level comes from user data, the cap table from home tree info, and the cost from
    /// VarList.
    /// </summary>
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeMaxFishCountLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.maxFishCountRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetMaxFishCountUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetMaxFishCount(); } }
    /// <summary>
    /// Shows the increase with a plus sign, so a rise of 3 reads "+3".
    /// </summary>
    protected override string RiseEffectText { get { return "+" + dataManager.homeTreeInfo.maxFishCountEffectRise; } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeMaxFishCountLevel(tmpLevel);
    }

    // a change of 0 updates the max
    protected override void TellListeners()
    {
        // The fish UI_InGameUILiveCount adds this 0 to its count and recomputes its max from
        // VarList, which now reflects the saved level.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_FISH_COUNT, this, 0);
    }
}
