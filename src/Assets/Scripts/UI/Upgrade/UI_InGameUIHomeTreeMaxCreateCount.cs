// Tree row: max create count
public class UI_InGameUIHomeTreeMaxCreateCount : P_InGameHomeTreeStatUpgradeTapElement
{
    /// <summary>
    /// The level comes from user data, the cap table from home tree info, and the cost from
    /// VarList.
    /// </summary>
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeMaxCreateCountLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.maxCreateCountRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetMaxCreateCountUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetMaxCreateCount(); } }
    /// <summary>
    /// Shows the increase with a plus sign, so a rise of 1 reads "+1".
    /// </summary>
    protected override string RiseEffectText { get { return "+" + dataManager.homeTreeInfo.maxCreateCountEffectRise; } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeMaxCreateCountLevel(tmpLevel);
    }

    protected override void TellListeners()
    {
        // Unlike the count rows, this posts the new max itself, not a delta, read from VarList
        // after the level was saved.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_MAX_CREATE_COUNT, this, VarList.GetMaxCreateCount());
    }
}
