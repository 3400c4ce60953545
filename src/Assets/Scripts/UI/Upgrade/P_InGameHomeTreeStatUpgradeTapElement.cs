// Home tree stat row, like UI_InGameUIHomeTreeAutoCreateCount
public abstract class P_InGameHomeTreeStatUpgradeTapElement : P_InGameUpgradeTapElement
{
    protected abstract int NowUpgradeLevel { get; }
    /// <summary>
    /// Entry h-1 is the highest stat level allowed at home tree level h, and the last entry is the
    /// overall max. With {2, 4, 6} at home level 2, the cap is 4: level 4 is capped and level 6 is
    /// max.
    /// </summary>
    protected abstract int[] RequireHomeTreeLevel { get; }
    protected abstract int RequireCoin { get; }
    protected abstract string NowEffectText { get; }
    protected abstract string RiseEffectText { get; }
    protected abstract void SaveUpgradeLevel(int tmpLevel);
    protected abstract void TellListeners();

    protected static string Localized(string key)
    {
        return LocalizationManager.instance.GetLocalizedValue(key);
    }

    public override void Start()
    {
        Init(null, LiveType.NONE, -1);

        InitEventListener();

        OnAfterGainCoin();
    }

    bool IsMax()
    {
        return NowUpgradeLevel >= RequireHomeTreeLevel[RequireHomeTreeLevel.Length - 1];
    }

    bool IsCappedByHomeTree()
    {
        // nowHomeTreeLevel is used as a 1-based index into the same table.
        return NowUpgradeLevel >= RequireHomeTreeLevel[dataManager.dbUser.nowHomeTreeLevel - 1];
    }

    public override void ButtonCoinActiveControl()
    {
        Keiwando.BigInteger.BigInteger nowCoin = dataManager.dbUser.nowCoin;

        // The button is enabled only when the stat is below its max, below the home tree cap, and
        // nowCoin is at least RequireCoin.
        elementListButton.interactable = !IsMax() && !IsCappedByHomeTree() && !(nowCoin < RequireCoin);
    }

    public override void ClickUpgrade()
    {
        M_SoundManager.Instance.click.Play();
        // The cost is posted as a negative float before the level is saved. The texts and button
        // are then refreshed from the new level, and only after that does the subclass post its
        // own event.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, -(float)RequireCoin);
        SaveUpgradeLevel(NowUpgradeLevel + 1);
        UpdateInfo();
        ButtonCoinActiveControl();

        TellListeners();
    }

    public override void UpdateInfo()
    {
        string tmpLevelText = Localized("레벨") + " " + NowUpgradeLevel;

        if (IsMax())
        {
            UpdateInfoText(tmpLevelText, NowEffectText, Localized("최대"), Localized("최대"));
        }
        else if (IsCappedByHomeTree())
        {
            // The capped prompt names the next home tree level between two localized halves; at
            // home level 2 it shows 3.
            UpdateInfoText(tmpLevelText, NowEffectText, Localized("홈트리레벨필요텍스트앞") + (dataManager.dbUser.nowHomeTreeLevel + 1) + Localized("홈트리레벨필요텍스트뒤"), RequireCoin.ToString());
        }
        else
        {
            UpdateInfoText(tmpLevelText, NowEffectText, RiseEffectText, RequireCoin.ToString());
        }
    }
}
