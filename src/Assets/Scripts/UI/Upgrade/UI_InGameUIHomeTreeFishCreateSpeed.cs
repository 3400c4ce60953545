// The tree tab's row for the seconds between two fish eggs in the river.
public class UI_InGameUIHomeTreeFishCreateSpeed : UI_InGameUIHomeTreeStatUpgrade
{
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeFishCreateSpeedLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetFishCreateSpeedUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetFishCreateSpeed() + " " + Localized("초"); } }
    protected override string RiseEffectText { get { return "-" + dataManager.homeTreeInfo.fishCreateSpeedEffectRise + " " + Localized("초"); } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeFishCreateSpeedLevel(tmpLevel);
    }

    // O_EggFishCreater reads VarList.GetFishCreateSpeed() before each wait: it needs no message
    protected override void TellListeners()
    {
    }
}
