// The tree tab's row for the most fish the river holds (the fish UI_InGameUILiveCount shows and enforces it).
public class UI_InGameUIHomeTreeMaxFishCount : UI_InGameUIHomeTreeStatUpgrade
{
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeMaxFishCountLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.maxFishCountRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetMaxFishCountUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetMaxFishCount(); } }
    protected override string RiseEffectText { get { return "+" + dataManager.homeTreeInfo.maxFishCountEffectRise; } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeMaxFishCountLevel(tmpLevel);
    }

    // the fish count recomputes its maximum from VarList on every change of the count: a change of 0 tells it
    protected override void TellListeners()
    {
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_FISH_COUNT, this, 0);
    }
}
