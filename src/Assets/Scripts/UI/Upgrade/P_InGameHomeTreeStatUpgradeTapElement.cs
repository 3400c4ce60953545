using UnityEngine;

// The common part of the home tree's stat rows in the tree tab (max animals, max fish, max create count,
// gauge speed, fish create speed), written like UI_InGameUIHomeTreeAutoCreateCount: a row pays hearts for
// the stat's next level, saves it and tells the stat's listeners. Its level stops where the tree allows
// (its ...RequireHomeTreeLevel array at the tree level - 1) and at the array's last value (the maximum).
public abstract class UI_InGameUIHomeTreeStatUpgrade : P_InGameUpgradeTapElement
{
    protected abstract int NowUpgradeLevel { get; }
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
        return NowUpgradeLevel >= RequireHomeTreeLevel[dataManager.dbUser.nowHomeTreeLevel - 1];
    }

    // the first tree level that allows a level above the current one
    int NeededHomeTreeLevel()
    {
        int[] tmpRequire = RequireHomeTreeLevel;
        for (int i = 0; i < tmpRequire.Length; i++)
        {
            if (tmpRequire[i] > NowUpgradeLevel)
            {
                return i + 1;
            }
        }
        return tmpRequire.Length;
    }

    public override void ButtonCoinActiveControl()
    {
        Keiwando.BigInteger.BigInteger nowCoin = dataManager.dbUser.nowCoin;

        elementListButton.interactable = !IsMax() && !IsCappedByHomeTree() && !(nowCoin < RequireCoin);
    }

    public override void ClickUpgrade()
    {
        M_SoundManager.Instance.click.Play();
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
            UpdateInfoText(tmpLevelText, NowEffectText, Localized("홈트리레벨필요텍스트앞") + NeededHomeTreeLevel() + Localized("홈트리레벨필요텍스트뒤"), RequireCoin.ToString());
        }
        else
        {
            UpdateInfoText(tmpLevelText, NowEffectText, RiseEffectText, RequireCoin.ToString());
        }
    }
}
