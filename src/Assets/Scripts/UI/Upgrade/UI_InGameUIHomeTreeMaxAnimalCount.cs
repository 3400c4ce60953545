// Tree row: max animal count
public class UI_InGameUIHomeTreeMaxAnimalCount : P_InGameHomeTreeStatUpgradeTapElement
{
    /// <summary>
    /// The level comes from user data, the cap table from home tree info, and the cost from
    /// VarList.
    /// </summary>
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeMaxAnimalCountLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.maxAnimalCountRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetMaxAnimalCountUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetMaxAnimalCount(); } }
    /// <summary>
    /// Shows the increase with a plus sign, so a rise of 2 reads "+2".
    /// </summary>
    protected override string RiseEffectText { get { return "+" + dataManager.homeTreeInfo.maxAnimalCountEffectRise; } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeMaxAnimalCountLevel(tmpLevel);
    }

    // a change of 0 updates the max
    protected override void TellListeners()
    {
        // The animal UI_InGameUILiveCount adds this 0 to its count and recomputes its max from
        // VarList, which now reflects the saved level.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_ANIMAL_COUNT, this, 0);
    }
}
