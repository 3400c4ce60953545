// Tree row: seconds between fish eggs
public class UI_InGameUIHomeTreeFishCreateSpeed : P_InGameHomeTreeStatUpgradeTapElement
{
    /// <summary>
    /// The level comes from user data, the cap table from home tree info, and the cost from
    /// VarList.
    /// </summary>
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeFishCreateSpeedLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetFishCreateSpeedUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetFishCreateSpeed() + " " + Localized("초"); } }
    /// <summary>
    /// The effect shows as a reduction: a rise of 2 reads "-2" followed by the localized unit.
    /// </summary>
    protected override string RiseEffectText { get { return "-" + dataManager.homeTreeInfo.fishCreateSpeedEffectRise + " " + Localized("초"); } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        // Only the stored level changes here; the current value shown is read again from VarList
        // on the next UpdateInfo.
        dataManager.OnUpdateNowHomeTreeFishCreateSpeedLevel(tmpLevel);
    }

    // O_EggFishCreater reads it before each wait
    protected override void TellListeners()
    {
    }
}
