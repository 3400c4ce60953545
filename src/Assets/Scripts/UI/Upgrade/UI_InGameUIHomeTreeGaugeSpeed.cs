// Tree row: create gauge seconds
public class UI_InGameUIHomeTreeGaugeSpeed : P_InGameHomeTreeStatUpgradeTapElement
{
    /// <summary>
    /// The level comes from user data, the cap table from home tree info, and the cost from
    /// VarList.
    /// </summary>
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeGaugeSpeedLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.gaugeSpeedRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetGaugeSpeedUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetGaugeSpeed() + " " + Localized("초"); } }
    /// <summary>
    /// The effect shows as a reduction: a rise of 1 reads "-1" followed by the localized unit.
    /// </summary>
    protected override string RiseEffectText { get { return "-" + dataManager.homeTreeInfo.gaugeSpeedEffectRise + " " + Localized("초"); } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeGaugeSpeedLevel(tmpLevel);
    }

    protected override void TellListeners()
    {
        // Posts with no parameter after the level is saved, so listeners must read the new gauge
        // value themselves.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_GAUGE_SPEED, this, null);
    }
}
