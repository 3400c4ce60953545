/*
 * Base row for one creature in the in-game upgrade list; subclasses fill in UpdateInfo,
 * ButtonCoinActiveControl and ClickUpgrade. Init sets the thumbnail and creature identity, then
 * refreshes text and button state. Coin and gem gain events re-check the button. OnEnable
 * refreshes only after Init has run once.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary;

public class P_InGameUpgradeTapElement : MonoBehaviour
{
    /// <summary>
    /// NONE and -1 mean Init has not assigned a creature yet.
    /// </summary>
    public LiveType liveType = LiveType.NONE;
    public int liveIndex = -1;

    public Text elementListHeartText;
    public Text elementListTimeText;
    public Text elementListBonusText;

    public Image elementListImage;
    public Text elementListLevelText;
    public Text elementListDescriptionText;

    public Button elementListButton;
    public Image elementListButtonBack;
    public Text elementListButtonEffectText;
    public Text elementListButtonCoinText;


    private bool isInitComplete;
    protected M_DataManager dataManager;

    /// <summary>
    /// Listeners are added in Start, so rows created but never started don't receive gain events.
    /// </summary>
    protected void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.AFTER_GAIN_COIN, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.AFTER_GAIN_COIN:
                OnAfterGainCoin();
                break;
            case EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
                OnAfterGainGem();
                break;
        }
    }

    public virtual void ButtonCoinActiveControl()
    {
    }

    /// <summary>
    /// Skipped before Init, since liveType and liveIndex are not set yet.
    /// </summary>
    public void OnEnable()
    {
        if (isInitComplete)
        {
            UpdateInfo();
            ButtonCoinActiveControl();
        }
    }

    protected void OnAfterGainCoin()
    {
        // Inactive rows ignore gain events; OnEnable refreshes them when shown.
        if (gameObject.activeInHierarchy)
        {
            ButtonCoinActiveControl();
        }
    }

    protected void OnAfterGainGem()
    {
        if (gameObject.activeInHierarchy)
        {
            ButtonCoinActiveControl();
        }
    }

    void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    public virtual void Start()
    {
        InitEventListener();

        // Sets the initial button state right after subscribing.
        OnAfterGainCoin();
    }

    public void Init(Sprite tmpImage, LiveType tmpLiveType, int tmpIndex)
    {
        if (tmpImage != null)
        {
            elementListImage.sprite = tmpImage;

            // FISH and SPECIAL thumbnails are fit by their longer side. Example: a 200x100 sprite
            // with thumbnail size 150 gets 150x75. Other types keep their size.
            if (tmpLiveType == LiveType.FISH || tmpLiveType == LiveType.SPECIAL)
            {
                if (tmpImage.textureRect.height > tmpImage.textureRect.width)
                {
                    elementListImage.rectTransform.sizeDelta = new Vector2((VarList.upgradeThumbnailSize * tmpImage.textureRect.width) / tmpImage.textureRect.height, VarList.upgradeThumbnailSize);
                }
                else
                {
                    elementListImage.rectTransform.sizeDelta = new Vector2(VarList.upgradeThumbnailSize, (VarList.upgradeThumbnailSize * tmpImage.textureRect.height) / tmpImage.textureRect.width);
                }
            }
        }

        liveType = tmpLiveType;
        liveIndex = tmpIndex;

        UpdateInfo();

        ButtonCoinActiveControl();

        // Set last so OnEnable refreshes only rows that have been fully initialized.
        isInitComplete = true;
    }

    public virtual void UpdateInfo()
    {

    }

    /// <summary>
    /// Writes the four strings straight into the row's labels; subclasses supply the formatted
    /// text.
    /// </summary>
    public virtual void UpdateInfoText(string tmpLevelText, string tmpDescriptionText, string tmpButtonEffectText, string tmpButtonCoinText)
    {
        elementListLevelText.text = tmpLevelText;
        elementListDescriptionText.text = tmpDescriptionText;
        elementListButtonEffectText.text = tmpButtonEffectText;
        elementListButtonCoinText.text = tmpButtonCoinText;
    }

    public virtual void ClickUpgrade()
    {
    }
}
