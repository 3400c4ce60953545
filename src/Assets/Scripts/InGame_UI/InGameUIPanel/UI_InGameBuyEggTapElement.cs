/*
 * Shows one entry in the egg shop, bound to mixRecipeInfo[eggIndex] and EggSprite[eggIndex]. Awake
 * caches the data manager, and Start registers for coin and gem gain events and then runs Init.
 * Init sizes the image, sets isInitComplete and draws the texts. The buy button is enabled only
 * while the player's gems cover eggPrice. That check is repeated after each gain, each purchase
 * and each re-enable. ClickBuy deducts the price through a GAIN_GEM_UI notification and requests a
 * new egg through CREATE_ANIMAL.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameBuyEggTapElement : MonoBehaviour
{

    public Image elementListImage;
    public Text elementListDescriptionText;
    public Text elementListLevelText;
    public Button elementListButton;
    public Text elementListButtonEffectText;
    public Text elementListButtonCoinText;
    /// <summary>
    /// -1 is not a valid index, so each instance needs its own value before Start.
    /// </summary>
    public int eggIndex = -1;
    private M_DataManager dataManager;
    /// <summary>
    /// Stays false until Init finishes.
    /// </summary>
    private bool isInitComplete;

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
        Init();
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
        // The check is skipped while the tab is hidden, and OnEnable repeats it when the tab comes
        // back.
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
    /// The comparison uses nowGem. With 40 gems and a price of 50 the button is disabled, and at 50
    /// it is enabled.
    /// </summary>
    private void ButtonCoinActiveControl()
    {
        int myCurrentCoin = dataManager.dbUser.nowGem;

        if (myCurrentCoin < dataManager.mixRecipeInfo[eggIndex].eggPrice)
        {
            elementListButton.interactable = false;
        }
        else
        {
            elementListButton.interactable = true;
        }
    }

    public void Init()      
    {
        Sprite tmpSprite = UI_InGameUIManager.EggSprite[eggIndex];

        // Fits the longer side of the sprite to buyEggThumbnailSize and scales the other by the
        // ratio, so a 100×200 sprite becomes size/2 × size.
        if (tmpSprite.textureRect.height > tmpSprite.textureRect.width)
        {
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyEggThumbnailSize * (tmpSprite.textureRect.width / tmpSprite.textureRect.height), VarList.buyEggThumbnailSize);
        }
        else
        {
            elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyEggThumbnailSize, VarList.buyEggThumbnailSize * (tmpSprite.textureRect.height / tmpSprite.textureRect.width));
        }

        elementListImage.sprite = tmpSprite;
        // Set before the first refresh so that later OnEnable calls may redraw.
        isInitComplete = true;
        UpdateInfo();
        ButtonCoinActiveControl();
    }

    public void UpdateInfo()
    {
        elementListLevelText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + eggIndex) + " " + LocalizationManager.instance.GetLocalizedValue("알");
        elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("구입");
        elementListButtonCoinText.text = dataManager.mixRecipeInfo[eggIndex].eggPrice.ToString();

        elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("둥지를이용하여부화");
    }

    public void ClickBuy()
    {
        M_SoundManager.Instance.click.Play();

        // The price is sent negated so the gem handler subtracts it.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -dataManager.mixRecipeInfo[eggIndex].eggPrice);
        // The new egg's slot is the current count of active eggs. It is placed at the centre of
        // the main camera's view, 5 units in front.
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, eggIndex, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)), true, false));

        UpdateInfo();
        ButtonCoinActiveControl();
    }
}
