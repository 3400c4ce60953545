/*
 * Shows one in-app gem pack: its name, amount and dollar price come from VarList for gemIndex, and
 * purchases are handed to IapManager.BuyGem.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameBuyGemTapElement : MonoBehaviour
{
    public Image elementListImage;
    public Text elementListLevelText;
    public Text elementListDescriptionText;

    public Button elementListButton;
    public Text elementListButtonEffectText;
    public Text elementListButtonCoinText;

    public int gemIndex = -1;

    void Start()
    {
        Init();
    }

    public void Init()      
    {
        Sprite tmpSprite = UI_InGameUIManager.GemSprite[gemIndex];

        elementListImage.sprite = tmpSprite;
        // Unlike the other shop entries, this image keeps the sprite's native pixel size.
        elementListImage.SetNativeSize();

        UpdateInfo();
    }

    private void OnEnable()
    {
        // Redraws on each show. UpdateInfo reads only gemIndex and static tables, so it also works
        // before Start.
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        elementListLevelText.text = LocalizationManager.instance.GetLocalizedValue("보석이름" + gemIndex);

        elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("보석구입설명앞") + VarList.inAppGemAmount[gemIndex] + LocalizationManager.instance.GetLocalizedValue("보석구입설명뒤");

        elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("구입");
        // The price string is a fixed dollar sign plus the table value, not a localized text.
        elementListButtonCoinText.text = "$ " + VarList.inAppGemAmountPrice[gemIndex];
    }

    public void ClickBuy()
    {
        IapManager.Instance.BuyGem(gemIndex);
    }
}
