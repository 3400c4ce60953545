/*
 * Shows one entry in the object shop for objectIndex. Start only registers for coin and gem gain
 * events, so other code must call Init with the thumbnail. Init picks the currency from
 * objectInfo, shows the matching icon, sets isInitComplete and draws the entry. isBuyUsingHeart
 * steers the affordability check, the price shown and the price charged. Heart purchases compare
 * against the BigInteger nowCoin and gem purchases against the int nowGem. ClickBuy marks the
 * object as new, reports achievement progress, charges the price, bumps the count, redraws and
 * posts BUY_OBJECT.
 */
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameBuyTapElement : MonoBehaviour
{
    public Text elementListObjectCountText;

    public Image elementListButtonBack;
    public Image elementListImage;
    public Text elementListLevelText;
    public Text elementListDescriptionText;

    public Button elementListButton;
    public Text elementListButtonEffectText;
    public Text elementListButtonCoinText;

    public GameObject heartImage;
    public GameObject gemImage;

    /// <summary>
    /// -1 is not a valid index, so it must be set before Init.
    /// </summary>
    public int objectIndex = -1;

    private M_DataManager dataManager;
    /// <summary>
    /// OnEnable redraws only after Init has run.
    /// </summary>
    private bool isInitComplete;

    /// <summary>
    /// Defaults to heart purchases until Init reads objectInfo.
    /// </summary>
    private bool isBuyUsingHeart = true;

    private void InitEventListener()        //메모 : eventmanager에 등록
    {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_COIN, OnEvent);
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
    }

    public void OnEvent(NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {

            case NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_COIN:
                OnAfterGainCoin();
                break;
            case NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
                OnAfterGainGem();
                break;
        }
    }

    void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    void Start()
    {
        InitEventListener();
    }

    public void OnEnable()      //메모 : 최초 start에서 init가 실행되기 전에 이벤트리스너에 등록된 이벤트가 실행되는 것을 방지함 
    {
        if (isInitComplete)
        {
            UpdateInfo();
            ButtonCoinActiveControl();
        }
    }

    private void OnAfterGainGem()
    {
        if (gameObject.activeInHierarchy)        //메모 : 동물/장식 뽑기탭이 활성화 상황에서 코인을 획득할때마다 호출하여 코인모자를 처리 
        {
            ButtonCoinActiveControl();
        }
    }

    private void OnAfterGainCoin()
    {
        if (gameObject.activeInHierarchy)        //메모 : 동물/장식 뽑기탭이 활성화 상황에서 코인을 획득할때마다 호출하여 코인모자를 처리 
        {
            ButtonCoinActiveControl();
        }
    }

    /// <summary>
    /// Enables the button only when the chosen currency covers the price. Heart prices are cast to
    /// BigInteger, so that comparison is done on BigInteger values.
    /// </summary>
    private void ButtonCoinActiveControl()
    {
        if (isBuyUsingHeart)
        {
            BigInteger myCurrentCoin = dataManager.dbUser.nowCoin;

            if (myCurrentCoin < (BigInteger)VarList.GetBuyRequireCoin(objectIndex))
            {
                elementListButton.interactable = false;
            }
            else
            {
                elementListButton.interactable = true;
            }
        }
        else
        {
            int myCurrentCoin = dataManager.dbUser.nowGem;

            if (myCurrentCoin < VarList.GetBuyRequireGem(objectIndex))
            {
                elementListButton.interactable = false;
            }
            else
            {
                elementListButton.interactable = true;
            }
        }
    }

    public void Init(Sprite tmpImage)       //메모 : 탭에 표시할 상점 오브젝트를 설정한다 종류/이미지/필요한 코인/설명
    {
        // Uses the same fit as the other shop thumbnails: the longer side becomes
        // buyThumbnailSize, so 300×150 gives size × size/2.
        if (tmpImage.textureRect.height > tmpImage.textureRect.width)
        {
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyThumbnailSize * (tmpImage.textureRect.width / tmpImage.textureRect.height), VarList.buyThumbnailSize);
        }
        else
        {
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyThumbnailSize, VarList.buyThumbnailSize * (tmpImage.textureRect.height / tmpImage.textureRect.width));
        }

        elementListImage.sprite = tmpImage;

        // Must be read before UpdateInfo and ButtonCoinActiveControl, which both branch on it.
        isBuyUsingHeart = dataManager.objectInfo[objectIndex].isBuyUsingHeart;

        if (isBuyUsingHeart)
        {
            heartImage.SetActive(true);
            gemImage.SetActive(false);
        }
        else
        {
            heartImage.SetActive(false);
            gemImage.SetActive(true);
        }

        isInitComplete = true;
        UpdateInfo();
        ButtonCoinActiveControl();
    }

    public void UpdateInfo()
    {
        // Shows nowActiveObjectCount over nowObjectCount for this object.
        elementListObjectCountText.text = M_DataManager.Instance.dbUser.nowActiveObjectCount[objectIndex] + "/" + M_DataManager.Instance.dbUser.nowObjectCount[objectIndex];

        elementListLevelText.text = LocalizationManager.instance.GetLocalizedValue("오브젝트이름" + objectIndex);

        // The description has three cases. A heart object linked to a live names that live and its
        // happyEffect. A gem object linked to a live gets the generic animal or fish text. Any
        // other object uses its entry in exeptObjectDescription, and if none applies the text is
        // left as it was.
        if (dataManager.effectLiveIndexFollowObjectIndex.ContainsKey(objectIndex) && isBuyUsingHeart)
        {
            LiveTypeAndLiveIndex tmpLiveTypeAndLiveIndex = dataManager.effectLiveIndexFollowObjectIndex[objectIndex];
            J_LiveInfo tmpLiveInfo = dataManager.liveInfo[tmpLiveTypeAndLiveIndex.liveType][tmpLiveTypeAndLiveIndex.liveIndex];
            string tmpLiveType = string.Empty;

            switch (tmpLiveTypeAndLiveIndex.liveType)
            {
                case LiveType.ANIMAL:
                    tmpLiveType = "동물이름" + tmpLiveTypeAndLiveIndex.liveIndex;
                    break;
                case LiveType.FISH:
                    tmpLiveType = "물고기이름" + tmpLiveTypeAndLiveIndex.liveIndex;
                    break;
            }

            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue(tmpLiveType) + LocalizationManager.instance.GetLocalizedValue("오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("오브젝트설명뒤");
        }
        else if (dataManager.effectLiveIndexFollowObjectIndex.ContainsKey(objectIndex) && !isBuyUsingHeart)
        {
            LiveTypeAndLiveIndex tmpLiveTypeAndLiveIndex = dataManager.effectLiveIndexFollowObjectIndex[objectIndex];

            switch (tmpLiveTypeAndLiveIndex.liveType)
            {
                case LiveType.ANIMAL:
                    elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("보석동물오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("보석동물오브젝트설명뒤");
                    break;
                case LiveType.FISH:
                    elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("보석물고기오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("보석물고기오브젝트설명뒤");
                    break;
            }
        }
        else if (O_GameFlow.Instance.exeptObjectDescription.ContainsKey(objectIndex))
        {
            elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue(O_GameFlow.Instance.exeptObjectDescription[objectIndex]);
        }

        elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("구입");

        // The price text follows the same currency flag as the button check.
        if (isBuyUsingHeart)
        {
            elementListButtonCoinText.text = VarList.GetBuyRequireCoin(objectIndex).ToString();
        }
        else
        {
            elementListButtonCoinText.text = VarList.GetBuyRequireGem(objectIndex).ToString();
        }
    }

    public void ClickBuy()
    {
        // The new markers are set first, before the purchase is charged.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.OBJECT_NEW_CONTROL, this, true);
        dataManager.OnUpdateIsShouldShowNewObject(objectIndex, true);

        M_SoundManager.Instance.click.Play();
        // Each purchase adds one point to regular achievement 36 and one to daily achievement 2.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new System.Collections.Generic.KeyValuePair<int, int>(36, 1));
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new System.Collections.Generic.KeyValuePair<int, int>(2, 1));

        if (isBuyUsingHeart)
        {
            // Heart prices are negated and cast to float for the coin notification. Gem prices are
            // sent as negative ints.
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, this, -(float)VarList.GetBuyRequireCoin(objectIndex));
        }
        else
        {
            M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.GetBuyRequireGem(objectIndex));
        }

        // The charge above read the price before this count update, and UpdateInfo then redraws
        // both count and price.
        M_DataManager.Instance.OnUpdateNowObjectCount(objectIndex);
        UpdateInfo();
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.BUY_OBJECT, this, objectIndex);  //메모 : 건물매니저에 새로운 객채를 생성한다
        // The button is rechecked last, so it reflects whatever balance the notifications above
        // left.
        ButtonCoinActiveControl();
    }
}
