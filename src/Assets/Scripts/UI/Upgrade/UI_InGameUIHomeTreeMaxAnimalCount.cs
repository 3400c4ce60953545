// The tree tab's row for the most animals the island holds (UI_InGameUILiveCount shows and enforces it).
public class UI_InGameUIHomeTreeMaxAnimalCount : UI_InGameUIHomeTreeStatUpgrade
{
    protected override int NowUpgradeLevel { get { return dataManager.dbUser.nowHomeTreeMaxAnimalCountLevel; } }
    protected override int[] RequireHomeTreeLevel { get { return dataManager.homeTreeInfo.maxAnimalCountRequireHomeTreeLevel; } }
    protected override int RequireCoin { get { return VarList.GetMaxAnimalCountUpgradeRequireCoin(); } }
    protected override string NowEffectText { get { return Localized("현재") + " " + VarList.GetMaxAnimalCount(); } }
    protected override string RiseEffectText { get { return "+" + dataManager.homeTreeInfo.maxAnimalCountEffectRise; } }

    protected override void SaveUpgradeLevel(int tmpLevel)
    {
        dataManager.OnUpdateNowHomeTreeMaxAnimalCountLevel(tmpLevel);
    }

    // the animal count recomputes its maximum from VarList on every change of the count: a change of 0 tells it
    protected override void TellListeners()
    {
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_ANIMAL_COUNT, this, 0);
    }
}
