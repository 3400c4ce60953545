/*
 * Runs the in-game screen. Game events arrive through M_EventManager and are routed to handlers.
 * Popups open and close with DOTween fades and scale pops, and the bottom, skill and auto-button
 * groups slide in and out for edit, capture and level-up modes. A numbered first-play tutorial
 * also runs here. Awake copies inspector sprites into static tables and records each panel's
 * hidden position; Start waits one frame, registers listeners, then either starts the tutorial or
 * shows the normal UI. Flags such as isNowSkillOpen, isNowEditOpen and tutorailIndex link the
 * methods, and choices are saved through M_DataManager.
 */
#region namespaces
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine.UI;
using NorvelixLibrary;
#endregion

#region Define type aliases
using EventType = NorvelixLibrary.EnumList.EVENT_TYPE;
#endregion

#region Define constant
#endregion

/* ***
 * Desc: UI_InGameUIManager
*** */
public class UI_InGameUIManager : MonoBehaviour, IEventListener
{
    #region Define public class type
    #endregion

    #region Define const var
    #endregion

    #region Define static public var
    /// <summary>
    /// Static copies of the two inspector transforms below, assigned in Awake so other code can
    /// reach the interaction text positions without a reference to this component; with several
    /// instances the last Awake to run wins.
    /// </summary>
    public static Transform InteractionTextStartPos;
    public static Transform InteractionTextEndPos;
    public Transform interactionTextStartPos;
    public Transform interactionTextEndPos;

    /// <summary>
    /// Static sprite tables filled in Awake from the lowercase inspector arrays. Each is a new
    /// array holding the same sprite references and is indexed by live index.
    /// </summary>
    public static Sprite[] AnimalSprite;
    public static Sprite[] FishSprite;
    public static Sprite[] SpecialSprite;
    public static Sprite[] EggSprite;
    public static Sprite[] GemSprite;
    public Sprite[] animalSprite;
    public Sprite[] fishSprite;
    public Sprite[] specailSprite;
    public Sprite[] eggSprite;
    public Sprite[] gemSprite;
    /// <summary>
    /// Maps a live type to its sprite array. Awake fills ANIMAL, FISH, SPECIAL and EGG by indexer
    /// assignment, so a later Awake replaces entries instead of throwing; GemSprite is not placed
    /// in this map.
    /// </summary>
    public static Dictionary<LiveType, Sprite[]> LiveSprite = new Dictionary<LiveType, Sprite[]>();

    public static Sprite[] AnimalThumbnail;
    public static Sprite[] FishThumbnail;
    public static Sprite[] SpecialThumbnail;
    public Sprite[] animalThumbnail;
    public Sprite[] fishThumbnail;
    public Sprite[] specailThumbnail;
    /// <summary>
    /// Thumbnail counterpart of LiveSprite, but only ANIMAL, FISH and SPECIAL get entries; object
    /// thumbnails stay in the separate ObjectThumbnail array.
    /// </summary>
    public static Dictionary<LiveType, Sprite[]> LiveThumbnail = new Dictionary<LiveType, Sprite[]>();
    public static Sprite[] ObjectThumbnail;
    public Sprite[] objectThumbnail;

    /// <summary>
    /// Per-instance maps from live type to the book detail image scale and local Y, filled in Awake
    /// from the six float arrays declared further down, for ANIMAL, FISH and SPECIAL only.
    /// OnClickShowBook indexes them by liveIndex, so each array needs an entry for every index the
    /// book can show.
    /// </summary>
    public Dictionary<LiveType, float[]> bookLiveImageSize = new Dictionary<LiveType, float[]>();
    public Dictionary<LiveType, float[]> bookLiveImagePosY = new Dictionary<LiveType, float[]>();

    #region Nest
    public GameObject nestPanel;
    public Transform nestPopUp;
    public UI_InGameUINestElement nestElement;
    #endregion

    #region Egg
    public UI_InGameUIEggElement eggElement;
    #endregion

    #region EggClick
    public UI_InGameUIEggClickElement eggClickElement;
    #endregion

    #region Achievement
    public GameObject achievementPanel;
    public Transform achievementPopUp;
    #endregion

    #region TimeSale
    public GameObject timeSalePanel;
    public Transform timeSalePopUp;
    #endregion

    #region Egg
    public GameObject eggPanel;
    public Transform eggPopUp;
    #endregion

    #region GoldApple
    public GameObject goldApplePanel;
    public Transform goldApplePopUp;
    #endregion

    #region Egg
    public GameObject eggClickPanel;
    public Transform eggClickPopUp;
    public Transform eggClickTape1;
    public Transform eggClickTape2;
    #endregion

    #region Book
    public GameObject bookPanel;
    public Transform bookPopUp;
    public GameObject bookDetailPanel;
    public Transform bookDetailPopUp;
    public Text bookDetailDetailText;
    public Text bookDetailCoinText;
    public Text bookDetailDescriptionText;
    public Image bookDetailAnimalImage;
    public Transform bookDetailPopUpTape;
    #endregion

    #region Unconnected Reward
    public GameObject unconnectedRewardPanel;
    public Transform unconnectedRewardPopUp;
    public Text unconnectedRewardTextPanelAmountText;
    public Image unconnectedRewardHeartGaugeFront;
    #endregion

    #region Setting
    public GameObject settingPanel;
    public Transform settingPopUp;
    #endregion

    #region Rate
    public GameObject rateUsPanel;
    public Transform rateUsPopUp;
    #endregion

    #region Exit
    public GameObject gameExitPanel;
    public Transform gameExitPopUp;
    /// <summary>
    /// Tracks whether the exit popup is open; Update flips it on each Escape press and
    /// ClickExit(false) sets it back to false.
    /// </summary>
    bool isExitPopUp = false;
    #endregion

    public LeanCameraMove leanCameraMove;
    public LeanCameraZoom leanCameraZoom;
    public Camera mainCamera;
    public Transform touchAndRemovePanel;

    public Canvas tutorialCanvas;
    public GameObject tutorialPanel;
    public SpriteRenderer firstTutorialSprite;

    public GameObject whiteCover;

    #region TopPanel
    public Transform topPanel;
    #endregion

    #region ObjectEdit
    public Transform bottomObjectEditPanel;
    /// <summary>
    /// Local Y of the object edit panel captured in Awake; ClickEditMode(false) slides the panel
    /// back to this value and deactivates it when the slide ends.
    /// </summary>
    float bottomObjectEditPanelFirstPosY;

    public Button editCompleteButton;
    public Text editCompleteButtonText;
    #endregion

    #region SkillUsePanel
    public Transform skillUsePanel;
    public UI_InGameUISkillIconManager skillIconManager;
    #endregion

    #region
    public Transform autoButton;

    public Transform captureButtons;
    public Transform bottomButtons;

    /// <summary>
    /// Hidden positions read in Awake from the scene layout. The shown position is 0 on the axis
    /// used, so hiding tweens back to these values and showing tweens to 0; Start and
    /// FirstTutorialCor perform the first slide to 0.
    /// </summary>
    float captureButtonsFirstPosY;
    float bottomButtonsFirstPosY;
    float autoButtonFirstPosY;
    float skillUsePanelFirstPosY;
    float skillUsePanelFirstPosX;
    #endregion

    public Transform removeObjectButton;
    /// <summary>
    /// Object set by the SET_NOW_SELECT_OBJECT event. Remove, rotate, remove-button hiding and edit
    /// exit act on it, and each of them checks it for null first.
    /// </summary>
    P_Object nowSelectObject;
    public Image touchPanel;

    public O_MainTree homeTree;
    public O_GoldFruitManager goldFruitManager;
    public Canvas sunshineCanvas;
    /// <summary>
    /// Handle of the running sunshine coroutine, kept so a new request can stop a delayed hide that
    /// is still waiting.
    /// </summary>
    private Coroutine sunshineCanvasCor;
    #region LoadingPanel
    public GameObject loadingPanel;
    private Coroutine loadingCor;
    #endregion

    public GameObject timeSaleIcon;
    public Text[] timeSaleText;
    /// <summary>
    /// Handle of the countdown started by CheckTimeSale; the coroutine sets it back to null
    /// whenever it ends on its own.
    /// </summary>
    private Coroutine timeSaleCor;

    /// <summary>
    /// Objects listed here keep their active state during FadeControl: their images still fade, but
    /// ActiveControlGameobjectFade skips SetActive for them.
    /// </summary>
    public GameObject[] noneEffectFade;

    /// <summary>
    /// Its raycastTarget follows the top panel in FadeControl, so it catches touches only while the
    /// top panel is shown.
    /// </summary>
    public Image timeSacleImage;

    public Image objectActiveModeImage;
    public Sprite objectActiveOnSprite;
    public Sprite objectActiveOffSprite;
    /// <summary>
    /// Whether the skill panel is slid out. Edit, capture and level-up flows read it to restore
    /// skillIconManager.enabled after they bring the panel back.
    /// </summary>
    bool isNowSkillOpen = false;
    public Transform skillCloseButtonArrow;
    public Transform editCloseButton;
    public Transform editCloseButtonFirstPos;
    public Transform editCloseButtonOpenPos;
    public Transform editCloseButtonClosePos;
    public Transform editCloseButtonArrow;
    /// <summary>
    /// Whether the edit tab back panel is expanded; ClickEditMode(true) resets it to true each time
    /// edit mode opens.
    /// </summary>
    bool isNowEditOpen = true;
    public Transform editOpenPosY;
    public Transform editClosePosY;
    public Transform bottomTapPanelBack;

    public float[] bookAnimalImageSize;
    public float[] bookFishImageSize;
    public float[] bookSpecialImageSize;
    public float[] bookAnimalImagePosY;
    public float[] bookFishImagePosY;
    public float[] bookSpecialImagePosY;

    /// <summary>
    /// Current tutorial step. ClickTutorialFinger branches on it, and TutorialFingerControl shows
    /// the tutorialPanel child with this index, so the panel's children must be ordered by step.
    /// </summary>
    int tutorailIndex = 0;
    #endregion

    #region Define static private var
    public UI_QuizPanel scrollViewQuiz;
    public UI_InGameUIBottomTapParent bottomTapParent;
    public Transform likeObjectContnet;
    public Transform likeObjectEditContnet;
    public Transform inGamePanel;
    public Transform tutorialDragPos0;
    public UI_InGameUIHomeTreeUpgrade homeTreeUprade;
    public UI_InGameCreateButton createButton;

    /// <summary>
    /// Static so other code can test it; Start sets it from the saved completion flag and
    /// EndTutorial clears it. While it is true, Escape is ignored and a level-up ends the tutorial.
    /// </summary>
    public static bool isTutorial = false;
    /// <summary>
    /// Set at the end of TutorialCorIndex11. OnTutorialNearObject advances step 12 only once this
    /// is true, so a near-object event during the step 11 texts is ignored.
    /// </summary>
    bool isTutorial11Finish;
    #endregion

    #region Define serialized var
    #endregion

    #region Define non-serialized var
    /// <summary>
    /// Coins computed by SetUnconnectedRewardPanel. The normal receive button grants them once and
    /// the video reward grants them doubled; either path resets the value to 0.
    /// </summary>
    int unconnectedReward = 0;

    bool isCredit;
    public GameObject creditPanel;
    public Text goldAppleCoinAmount;
    #endregion

    #region Define singleton var
    #endregion

    #region Implement Event
    /// <summary>
    /// Registers OnEvent for each event type the switch below handles. Start calls this after a
    /// one-frame wait, so events posted before then never reach this class.
    /// </summary>
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EventType.CLICK_SHOW_BOOK, OnEvent);
        M_EventManager.Instance.AddListener(EventType.FIRST_DISCOVERY_ANIMAL, OnEvent);
        M_EventManager.Instance.AddListener(EventType.REMOVE_OBJECT_BUTTON_ACTIVE, OnEvent);
        M_EventManager.Instance.AddListener(EventType.REMOVE_OBJECT_BUTTON_INACTIVE, OnEvent);
        M_EventManager.Instance.AddListener(EventType.EDIT_COMPLETE_BUTTON_CONTROL, OnEvent);
        M_EventManager.Instance.AddListener(EventType.LEVEL_UP, OnEvent);
        M_EventManager.Instance.AddListener(EventType.CLICK_SHOW_NEST_UI, OnEvent);
        M_EventManager.Instance.AddListener(EventType.CLICK_SHOW_EGG_UI, OnEvent);
        M_EventManager.Instance.AddListener(EventType.CHECK_UNCONNECTED_REWARD, OnEvent);
        M_EventManager.Instance.AddListener(EventType.TUTORIAL_NEAR_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EventType.SHOW_WHITE_COVER_EFFECT, OnEvent);
        M_EventManager.Instance.AddListener(EventType.TUTORIAL_FIRST_MERGE, OnEvent);
        M_EventManager.Instance.AddListener(EventType.USE_SKILL_0_SUNSHINE_CANVAS_ACTIVE_CONTROL, OnEvent);
        M_EventManager.Instance.AddListener(EventType.SET_NOW_SELECT_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EventType.VIDEO_REWARD, OnEvent);
        M_EventManager.Instance.AddListener(EventType.RETURN_FROM_PAUSE, OnEvent);
        M_EventManager.Instance.AddListener(EventType.IN_APP_PANEL_CONTROL, OnEvent);
    }

    /// <summary>
    /// Each case casts param to the type its handler expects. A param of another type throws
    /// InvalidCastException, and a null param in the bool, enum or KeyValuePair cases throws
    /// NullReferenceException when unboxed. Event types without a case are ignored.
    /// </summary>
    public void OnEvent(EventType eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EventType.CLICK_SHOW_BOOK:
                OnClickShowBook((J_LiveInfo)param);
                break;
            case EventType.FIRST_DISCOVERY_ANIMAL:
                OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
                break;
            case EventType.REMOVE_OBJECT_BUTTON_ACTIVE:
                OnRemoveObjectButtonActive((RemoveObject)param);
                break;
            case EventType.REMOVE_OBJECT_BUTTON_INACTIVE:
                OnRemoveObjectButtonInActive();
                break;
            case EventType.EDIT_COMPLETE_BUTTON_CONTROL:
                OnEditCompleteButtonControl((bool)param);
                break;
            case EventType.LEVEL_UP:
                OnLevelUp();
                break;
            case EventType.CLICK_SHOW_NEST_UI:
                OnClickShowNestUi((O_Egg)param);
                break;
            case EventType.CLICK_SHOW_EGG_UI:
                OnClickShowEggUi((O_Nest)param);
                break;
            case EventType.CHECK_UNCONNECTED_REWARD:
                SetUnconnectedRewardPanel();
                break;
            case EventType.TUTORIAL_NEAR_OBJECT:
                OnTutorialNearObject();
                break;
            case EventType.SHOW_WHITE_COVER_EFFECT:
                OnShowWhiteCoverEffect();
                break;
            case EventType.TUTORIAL_FIRST_MERGE:
                OnTutorialFirstMerge();
                break;
            case EventType.USE_SKILL_0_SUNSHINE_CANVAS_ACTIVE_CONTROL:
                OnUseSkill0SunshineCanvasActiveControl((bool)param);
                break;
            case EventType.SET_NOW_SELECT_OBJECT:
                OnSetNowSelectObject((P_Object)param);
                break;
            case EventType.VIDEO_REWARD:
                OnVideoReward((RewardType)param);
                break;
            case EventType.RETURN_FROM_PAUSE:
                OnReturnFromPause();
                break;
            case EventType.IN_APP_PANEL_CONTROL:
                OnInAppPanelControl((bool)param);
                break;
        }
    }
    #endregion

    private void OnLoadingPanel()
    {
        loadingPanel.SetActive(true);
    }

    private void OffLoadingPanel()
    {
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Drives the same loading block that IapManager toggles through the loadingBlockOn and
    /// loadingBlockOff delegates hooked in Start, here taking the state straight from the event's
    /// bool.
    /// </summary>
    private void OnInAppPanelControl(bool param)
    {
        loadingPanel.SetActive(param);
    }

    /// <summary>
    /// Shows the loading block for 10 seconds of scaled time, then hides it; with Time.timeScale at
    /// 0 the wait would not end.
    /// </summary>
    public IEnumerator Loading()
    {
        loadingPanel.SetActive(true);
        yield return new WaitForSeconds(10);
        loadingPanel.SetActive(false);
        loadingCor = null;
    }


    /// <summary>
    /// Kills any running fade first so an older fade cannot override this one, snaps the cover
    /// fully opaque with a zero-length fade, then fades it out over 3 seconds. The object stays
    /// active afterwards.
    /// </summary>
    private void OnShowWhiteCoverEffect()
    {
        whiteCover.GetComponent<Image>().DOKill();
        whiteCover.SetActive(true);
        whiteCover.GetComponent<Image>().DOFade(1f, 0f);
        whiteCover.GetComponent<Image>().DOFade(0f, 3f);
    }

    private void OnClickShowNestUi(O_Egg param)
    {
        ClickAcitveNestPanel(param);
    }

    private void OnClickShowEggUi(O_Nest param)
    {
        ClickAcitveEggPanel(param);
    }

    /// <summary>
    /// Logs the live index returned by VarList.GetSkill2LiveIndex.
    /// </summary>
    public void skill2Test()
    {
        Debug.Log(VarList.GetSkill2LiveIndex());
    }

    /// <summary>
    /// Forwards the package number straight to IapManager.BuyPakage, as ClickBuyPackage does but
    /// without the click sound.
    /// </summary>
    public void ClickBuyTestPack(int param)
    {
        IapManager.Instance.BuyPakage(param);
    }

    public void ClickSetPackTest0()
    {
        O_GameFlow.Instance.SetPack0FinishTime();
    }

    public void ClickSetPackTest1()
    {
        O_GameFlow.Instance.SetPack1FinishTime();
    }

    public void ShowAds()
    {
        M_ThirdPartyManager.Instance.ShowRewardAd();
    }

    public void ClearDayGoal()
    {
        Debug.Log(1);
        M_DataManager.Instance.OnUpdateNowDayAchievementClear();
    }


    /// <summary>
    /// Writes home tree level 14 straight into saved data through the data manager.
    /// </summary>
    public void LevelUpRiver()
    {
        M_DataManager.Instance.OnUpdateNowHomeTreeLevel(14);
    }

    /// <summary>
    /// Posts a gem gain of 1000 to the UI; MoneyGain below posts 10000 coins, sent as a float like
    /// every other GAIN_COIN_UI post in this class.
    /// </summary>
    public void MoneyGem()
    {
        M_EventManager.Instance.PostNotification(EventType.GAIN_GEM_UI, this, 1000);
    }

    public void MoneyGain()
    {
        M_EventManager.Instance.PostNotification(EventType.GAIN_COIN_UI, this, 10000f);
    }

    /// <summary>
    /// Posts CREATE_INTERACTION_TEXT with a plain string, whereas the tutorial posts a
    /// CreateInteractionText object for the same event.
    /// </summary>
    public void InteraciveTextTest()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, "애벌레가조타");
    }

    /// <summary>
    /// Requests a new FISH through CREATE_ANIMAL, using the current count of active fish as the new
    /// entry's index, so each call asks for the next index; TmpCreateNest does the same for EGG.
    /// </summary>
    public void TmpCreateFish()
    {
        M_EventManager.Instance.PostNotification(
            EventType.CREATE_ANIMAL, this,
            new CreateLive(LiveType.FISH, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.FISH].Count, 0, Vector3.zero, true, false));
    }
    public void TmpCreateNest()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_ANIMAL, this,
            new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 0, Vector3.zero, true, false));
    }

    /// <summary>
    /// Stops a previous request that may still be waiting. Example: a hide starts its 3 second
    /// wait, then a show arrives 1 second later; without the stop, the hide would resume 2 seconds
    /// after the show and disable the canvas again.
    /// </summary>
    private void OnUseSkill0SunshineCanvasActiveControl(bool param)
    {
        if (sunshineCanvasCor != null)
        {
            StopCoroutine(sunshineCanvasCor);
        }
        sunshineCanvasCor = StartCoroutine(OnUseSkill0SunshineCanvasActiveControlCor(param));
    }

    /// <summary>
    /// Both branches post the single-object control event with the same bool first. Showing enables
    /// the canvas at once; hiding waits 3 seconds before disabling both the GameObject and the
    /// Canvas component.
    /// </summary>
    public IEnumerator OnUseSkill0SunshineCanvasActiveControlCor(bool param)
    {
        if (param)
        {
            M_EventManager.Instance.PostNotification(EventType.USE_SKILL_0_SUNSHINE_ONE_ACTIVE_CONTROL, this, param);
        }
        else
        {
            M_EventManager.Instance.PostNotification(EventType.USE_SKILL_0_SUNSHINE_ONE_ACTIVE_CONTROL, this, param);
            yield return new WaitForSeconds(3);
        }
        sunshineCanvas.gameObject.SetActive(param);
        sunshineCanvas.enabled = param;
        yield return null;
    }

    /// <summary>
    /// Each LEVEL_UP event starts its own run of the sequence; runs are not stopped or merged.
    /// </summary>
    private void OnLevelUp()
    {
        StartCoroutine(LevelUpCor());
    }

    /// <summary>
    /// Timeline in seconds: at 0 the top panel fades, the control groups slide to their hidden
    /// positions, the camera glides to the origin over 0.6 and drag, zoom and touch input are
    /// locked. At 1 the ortho size tweens toward the new level's size and the white cover snaps
    /// opaque. One frame later the tree image changes under the cover, which then fades over 3.
    /// Input and controls return at about 2, and the cover is deactivated at about 4.
    /// </summary>
    public IEnumerator LevelUpCor()
    {
        // Forces object active mode on during the sequence; the saved setting is applied again
        // once the tree has changed.
        homeTree.OnObjectActiveMode(true);
        FadeControl(topPanel, false);

        M_EventManager.Instance.PostNotification(EventType.CONTROL_ACTIVE_BOTTOM_TAP, this, false);

        bottomButtons.DOKill();
        bottomButtons.DOLocalMoveY(bottomButtonsFirstPosY, 0.2f);
        skillUsePanel.DOKill();
        skillUsePanel.DOLocalMoveY(skillUsePanelFirstPosY, 0.2f).OnComplete(() =>
        {
            skillIconManager.enabled = false;
        });
        autoButton.DOKill();
        autoButton.DOLocalMoveY(autoButtonFirstPosY, 0.2f);
        M_SoundManager.Instance.sunshineBefore.Play();
        M_SoundManager.Instance.DOKill();
        M_SoundManager.Instance.sunshineBefore.DOFade(1f, 0f);

        // Keeps the camera's z, so only x and y move to the origin.
        mainCamera.transform.DOMove(new Vector3(0, 0, mainCamera.transform.position.z), 0.6f);

        leanCameraMove.isPossibleExecute = false;
        leanCameraZoom.isPossibleExecute = false;
        mainCamera.GetComponent<O_MainCamera>().isPossobleCameraMove = false;

        // Turns off raycasts on the touch panel so taps are not handled during the sequence.
        touchPanel.raycastTarget = false;

        yield return new WaitForSeconds(1f);
        mainCamera.DOOrthoSize(VarList.GetCameraSize(M_DataManager.Instance.dbUser.nowHomeTreeLevel), 1f);

        whiteCover.SetActive(true);
        whiteCover.GetComponent<Image>().DOFade(1f, 0f);
        yield return null;

        // The image swap runs one frame after the cover became opaque, so the change happens out
        // of sight.
        homeTree.SetNowHometreeImageSet();
        whiteCover.GetComponent<Image>().DOKill();
        whiteCover.GetComponent<Image>().DOFade(0f, 3f);

        yield return new WaitForSeconds(1f);

        M_SoundManager.Instance.DOKill();
        M_SoundManager.Instance.sunshineBefore.DOFade(0, 4f);
        homeTree.OnObjectActiveMode(M_DataManager.Instance.dbUser.isNowObjectActiveModeOn);
        mainCamera.GetComponent<O_MainCamera>().isPossobleCameraMove = true;
        M_EventManager.Instance.PostNotification(EventType.SET_CAMERA_IN_GAME_FLOW, this);




        // Zoom is re-enabled here; touch raycasts return only when the new level differs from
        // VarList.riverUnlockLevel.
        leanCameraZoom.isPossibleExecute = true;
        if (M_DataManager.Instance.dbUser.nowHomeTreeLevel != VarList.riverUnlockLevel)
        {
            touchPanel.raycastTarget = true;
        }
        leanCameraZoom.SetZoomVar(-1);

        bottomButtons.DOLocalMoveY(0f, 0.2f);
        // Gives the skill icons the same enabled state as the skill panel's open flag before the
        // panel slides back in.
        skillIconManager.enabled = isNowSkillOpen;
        skillUsePanel.DOLocalMoveY(0f, 0.2f);
        autoButton.DOLocalMoveY(0f, 0.2f);
        FadeControl(topPanel, true);

        // During the tutorial a level-up finishes it: TutorialCorIndex20 shows the last two texts
        // and calls EndTutorial.
        if (isTutorial)
        {
            StartCoroutine(TutorialCorIndex20());
        }




        yield return new WaitForSeconds(2f);
        whiteCover.SetActive(false);


        // Package state 0 with tree level 5 or more calls SetPack0FinishTime; state 2 with level
        // 13 or more calls SetPack1FinishTime. StartTimeSaleTimer counts down only in states 1 and
        // 3 and moves them to 2 and 4 when the time runs out.
        if (M_DataManager.Instance.dbUser.nowPackageState.Equals(0)
            && M_DataManager.Instance.dbUser.nowHomeTreeLevel >= 5)
        {
            O_GameFlow.Instance.SetPack0FinishTime();
        }
        else if(M_DataManager.Instance.dbUser.nowPackageState.Equals(2)
            && M_DataManager.Instance.dbUser.nowHomeTreeLevel >= 13)
        {
            O_GameFlow.Instance.SetPack1FinishTime();
        }

    }


    /// <summary>
    /// Rebuilds the countdown from the stored finish time when the game returns from pause.
    /// </summary>
    private void OnReturnFromPause()
    {
        CheckTimeSale();
    }

    /// <summary>
    /// Stops any running countdown before starting another, so at most one coroutine writes the
    /// timer texts.
    /// </summary>
    public void CheckTimeSale()
    {
        if(timeSaleCor != null)
        {
            StopCoroutine(timeSaleCor);
        }

        timeSaleCor = StartCoroutine(StartTimeSaleTimer());
    }


    /// <summary>
    /// Reads the package state once at the start. State 1 counts down to package0FinishTime and
    /// state 3 to package1FinishTime; any other state hides the icon and ends. The value set on
    /// this line is replaced in every branch that continues.
    /// </summary>
    public IEnumerator StartTimeSaleTimer()
    {
        int tmpState = M_DataManager.Instance.dbUser.nowPackageState;
        System.TimeSpan tmp = M_DataManager.Instance.dbUser.package0FinishTime - UnbiasedTime.Instance.Now();
        if (tmpState == 1)
        {
            tmp = M_DataManager.Instance.dbUser.package0FinishTime - UnbiasedTime.Instance.Now();
            timeSaleIcon.SetActive(true);
        }
        else if(tmpState == 3)
        {
            tmp = M_DataManager.Instance.dbUser.package1FinishTime - UnbiasedTime.Instance.Now();
            timeSaleIcon.SetActive(true);
        }
        else
        {
            timeSaleIcon.SetActive(false);
            timeSaleCor = null;
            yield break;
        }


        // One WaitForSeconds instance is reused for every tick instead of allocating one per loop.
        WaitForSeconds tmpWait = new WaitForSeconds(1f);

        // Ticks once per second. When the remaining time goes below zero, state 1 becomes 2 or
        // state 3 becomes 4 through the data manager, the icon is hidden and the loop exits.
        while (true)
        {
            if(tmpState == 1)
            {
                tmp = M_DataManager.Instance.dbUser.package0FinishTime - UnbiasedTime.Instance.Now();
            }
            else if(tmpState == 3)
            {
                tmp = M_DataManager.Instance.dbUser.package1FinishTime - UnbiasedTime.Instance.Now();
            }
            
            if (tmp.TotalSeconds < 0)
            {
                if (tmpState == 1)
                {
                    M_DataManager.Instance.OnUpdateNowPackageState(2);
                }
                else if(tmpState == 3)
                {
                    M_DataManager.Instance.OnUpdateNowPackageState(4);
                }
                timeSaleIcon.SetActive(false);
                break;
            }

            // Hours, minutes and seconds are each padded to two digits: 9 becomes "09" and 12
            // stays "12". timeSaleText must hold at least three Text entries.
            if (tmp.Hours < 10)
            {
                timeSaleText[0].text = "0" + tmp.Hours.ToString();
            }
            else
            {
                timeSaleText[0].text = tmp.Hours.ToString();
            }
            if (tmp.Minutes < 10)
            {
                timeSaleText[1].text = "0" + tmp.Minutes.ToString();
            }
            else
            {
                timeSaleText[1].text = tmp.Minutes.ToString();
            }
            if (tmp.Seconds < 10)
            {
                timeSaleText[2].text = "0" + tmp.Seconds.ToString();
            }
            else
            {
                timeSaleText[2].text = tmp.Seconds.ToString();
            }

            yield return tmpWait;
        }

        timeSaleCor = null;
    }




    /// <summary>
    /// Fades every Image and Text under the panel, inactive ones included, over 0.5 seconds and
    /// sets each Button's interactable to match. Showing activates the panel and each image's
    /// object before fading in. Hiding fades out first and deactivates each image's object when its
    /// tween completes, skipping objects in noneEffectFade. The panel itself is not deactivated
    /// here, and text objects keep their active state.
    /// </summary>
    public void FadeControl(Transform tmpPanel, bool tmpIsActive)
    {
        Image[] tmpImages = tmpPanel.GetComponentsInChildren<Image>(true);
        Text[] tmpTexts = tmpPanel.GetComponentsInChildren<Text>(true);
        Button[] tmpButtons = tmpPanel.GetComponentsInChildren<Button>(true);

        // 켜질경우
        if (tmpIsActive)
        {
            timeSacleImage.raycastTarget = true;
            tmpPanel.gameObject.SetActive(true);
            // image Fade
            for (int i = 0; i < tmpImages.Length; i++)
            {
                ActiveControlGameobjectFade(true, tmpImages[i].gameObject);
                // DOKill stops a hide fade still running from an earlier call, so its completion
                // callback cannot deactivate an image that is being shown again.
                tmpImages[i].DOKill();
                tmpImages[i].DOFade(1f, 0.5f);
            }

            // text Fade
            for (int i = 0; i < tmpTexts.Length; i++)
            {
                tmpTexts[i].DOKill();
                tmpTexts[i].DOFade(1f, 0.5f);
            }
            for (int i = 0; i < tmpButtons.Length; i++)
            {
                tmpButtons[i].interactable = tmpIsActive;
            }
        }
        // 꺼질경우
        else
        {
            timeSacleImage.raycastTarget = false;
            // image Fade

            for (int i = 0; i < tmpImages.Length; i++)
            {
                tmpImages[i].DOKill();
                // The GameObject is copied into a local before the lambda because a for loop
                // shares one i across iterations; capturing i would make every callback read the
                // final index after the loop ends.
                GameObject tmp = tmpImages[i].gameObject;
                tmpImages[i].DOFade(0f, 0.5f).OnComplete(() =>
                {
                    ActiveControlGameobjectFade(false, tmp);
                });
            }
            // text Fade
            for (int i = 0; i < tmpTexts.Length; i++)
            {
                tmpTexts[i].DOKill();
                tmpTexts[i].DOFade(0f, 0.5f);
            }
            for (int i = 0; i < tmpButtons.Length; i++)
            {
                tmpButtons[i].interactable = tmpIsActive;
            }
        }
    }



    /// <summary>
    /// Scans noneEffectFade with Equals; a match returns early and leaves that object's active
    /// state unchanged.
    /// </summary>
    private void ActiveControlGameobjectFade(bool param, GameObject tmpObject)
    {
        for(int i = 0; i < noneEffectFade.Length; i++)
        {
            if (noneEffectFade[i].Equals(tmpObject))
            {
                return;
            }
        }

        tmpObject.SetActive(param);
    }



    /// <summary>
    /// Enables or disables the edit-complete button and instantly dims its label to 0.7 alpha when
    /// it is disabled. Tutorial step 11 reads this interactable flag to decide whether edit mode
    /// can close.
    /// </summary>
    public void OnEditCompleteButtonControl(bool param)
    {
        editCompleteButton.interactable = param;
        if (param)
            editCompleteButtonText.DOFade(1f, 0f);
        else
            editCompleteButtonText.DOFade(0.7f, 0f);
    }



    /// <summary>
    /// Order of removal: game flow removal, an INACTIVE_OBJECT event, the button and the object
    /// hidden, the index pair saved as inactive, then REMOVE_OBJECT with the object index. Nothing
    /// happens while no object is selected.
    /// </summary>
    public void ClickRemoveObject()
    {
        if (nowSelectObject != null)
        {
            M_SoundManager.Instance.error.Play();
            M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
            O_GameFlow.Instance.RemoveObject(nowSelectObject);
            M_EventManager.Instance.PostNotification(EventType.INACTIVE_OBJECT, this, nowSelectObject);
            removeObjectButton.gameObject.SetActive(false);
            nowSelectObject.gameObject.SetActive(false);
            M_DataManager.Instance.OnUpdateNowInactiveObject(nowSelectObject.index, nowSelectObject.objectIndex);


            M_EventManager.Instance.PostNotification(EventType.REMOVE_OBJECT, this, nowSelectObject.objectIndex);


        }
    }

    /// <summary>
    /// Reads the position before deactivating the object, then posts ROTATE_OBJECT with both
    /// indices, that position and the direction plus one. The increment is sent as is; for example,
    /// direction 3 is sent as 4, and no wrap happens in this method.
    /// </summary>
    public void ClickRotateObject()
    {
        if (nowSelectObject != null)
        {
            M_SoundManager.Instance.click.Play();

            M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);

            Vector3 createButtonPos = nowSelectObject.trans.position;

            nowSelectObject.gameObject.SetActive(false);

            int tmpInt = nowSelectObject.direction + 1;

            M_EventManager.Instance.PostNotification(EventType.ROTATE_OBJECT, this, new RotateObject(nowSelectObject.index, nowSelectObject.objectIndex, createButtonPos, tmpInt));
        }
    }

    private void OnSetNowSelectObject(P_Object param)
    {
        nowSelectObject = param;
    }

    /// <summary>
    /// Child 0 of the remove button is shown only for rotatable objects; the whole button is then
    /// moved to the event's world position and activated.
    /// </summary>
    private void OnRemoveObjectButtonActive(RemoveObject param)
    {
        if (param.thisObject.isPossibleRotate)
        {
            removeObjectButton.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            removeObjectButton.GetChild(0).gameObject.SetActive(false);
        }
        removeObjectButton.position = param.createButtonPos;
        removeObjectButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the selection highlight only while the game is in EDIT state; the button is hidden in
    /// every case.
    /// </summary>
    private void OnRemoveObjectButtonInActive()
    {
        if (nowSelectObject != null)
        {
            if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
            {
                nowSelectObject.ControlNowSelect(false);
            }
        }
        removeObjectButton.gameObject.SetActive(false);
    }








    /// <summary>
    /// Flips O_GameFlow's flag, posts OBJECT_ACTIVE_MODE with the new value, swaps the icon and
    /// saves the flag. Start applies the saved value the same way.
    /// </summary>
    public void ClickObjectActiveMode()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        if (O_GameFlow.Instance.isNowObjectActiveModeOn)
        {
            M_EventManager.Instance.PostNotification(EventType.OBJECT_ACTIVE_MODE, this, false);
            O_GameFlow.Instance.isNowObjectActiveModeOn = false;
            objectActiveModeImage.sprite = objectActiveOffSprite;
        }
        else
        {
            M_EventManager.Instance.PostNotification(EventType.OBJECT_ACTIVE_MODE, this, true);
            O_GameFlow.Instance.isNowObjectActiveModeOn = true;
            objectActiveModeImage.sprite = objectActiveOnSprite;
        }
        M_DataManager.Instance.OnUpdateIsNowObjectActiveModeOn(O_GameFlow.Instance.isNowObjectActiveModeOn);
    }

    /// <summary>
    /// Entering capture mode hides the top panel, bottom tab, bottom buttons, skill panel and auto
    /// button, then slides the capture buttons to 0. Leaving reverses this and deactivates the
    /// capture buttons once they slide back. Skill icons are disabled when the skill panel finishes
    /// hiding and restored from isNowSkillOpen on leave.
    /// </summary>
    public void ClickCaptureMode(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        if (isActive)
        {
            M_EventManager.Instance.PostNotification(EventType.CONTROL_ACTIVE_BOTTOM_TAP, this, false);
            FadeControl(topPanel, false);
            captureButtons.gameObject.SetActive(true);
            captureButtons.DOKill();
            captureButtons.DOLocalMoveY(0f, 0.2f);
            bottomButtons.DOKill();
            bottomButtons.DOLocalMoveY(bottomButtonsFirstPosY, 0.2f);
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveY(skillUsePanelFirstPosY, 0.2f).OnComplete(() =>
            {
                skillIconManager.enabled = false;
            });
            autoButton.DOKill();
            autoButton.DOLocalMoveY(autoButtonFirstPosY, 0.2f);
        }
        else
        {
            FadeControl(topPanel, true);
            bottomButtons.DOKill();
            bottomButtons.DOLocalMoveY(0f, 0.2f);
            skillIconManager.enabled = isNowSkillOpen;
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveY(0f, 0.2f);
            autoButton.DOKill();
            autoButton.DOLocalMoveY(0f, 0.2f);
            captureButtons.DOKill();
            captureButtons.DOLocalMoveY(captureButtonsFirstPosY, 0.2f).OnComplete(() =>
            {
                captureButtons.gameObject.SetActive(false);
            });
        }


    }

    /// <summary>
    /// Closing rotates the arrow to 90 degrees and slides the panel to its hidden X, disabling the
    /// icons only after the slide ends. Opening enables the icons first, then slides the panel to X
    /// 0 with the arrow at -90.
    /// </summary>
    public void ClickSkillOpenOrClose()
    {
        M_SoundManager.Instance.click.Play();
        if (isNowSkillOpen)
        {
            skillCloseButtonArrow.DOKill();
            skillCloseButtonArrow.DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveX(skillUsePanelFirstPosX, 0.4f).SetEase(Ease.OutQuart).OnComplete(() =>
            {
                skillIconManager.enabled = false;
            });

            isNowSkillOpen = false;
        }
        else
        {
            skillCloseButtonArrow.DOKill();
            skillCloseButtonArrow.DORotate(new Vector3(0, 0, -90), 0.5f).SetEase(Ease.OutBack);
            skillIconManager.enabled = true;
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveX(0f, 0.4f).SetEase(Ease.InQuart);

            isNowSkillOpen = true;
        }
    }

    /// <summary>
    /// Collapses or expands the tab back panel while in edit mode. Collapsing moves the close
    /// button and the panel to the close markers, then deactivates the panel; expanding activates
    /// the panel first, then moves both to the open markers.
    /// </summary>
    public void ClickEditOpenOrClose()
    {
        M_SoundManager.Instance.click.Play();
        if (isNowEditOpen)
        {
            editCloseButtonArrow.DOKill();
            editCloseButtonArrow.DORotate(new Vector3(0, 0, 180), 0.5f).SetEase(Ease.OutBack);
            editCloseButton.DOKill();
            editCloseButton.DOLocalMoveY(editCloseButtonClosePos.localPosition.y, 0.4f).SetEase(Ease.InQuart);
            bottomTapPanelBack.DOKill();
            bottomTapPanelBack.DOLocalMoveY(editClosePosY.localPosition.y, 0.4f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                bottomTapPanelBack.gameObject.SetActive(false);
            });

            isNowEditOpen = false;
        }
        else
        {
            editCloseButtonArrow.DOKill();
            editCloseButtonArrow.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutBack);
            editCloseButton.DOKill();
            editCloseButton.DOLocalMoveY(editCloseButtonOpenPos.localPosition.y, 0.4f).SetEase(Ease.OutQuart);
            bottomTapPanelBack.gameObject.SetActive(true);
            bottomTapPanelBack.DOKill();
            bottomTapPanelBack.DOLocalMoveY(editOpenPosY.localPosition.y, 0.4f).SetEase(Ease.OutQuart);

            isNowEditOpen = true;
        }
    }


    /// <summary>
    /// Entering edit mode instantly resets the collapse state (arrow at 0, panel at the open
    /// marker, flag true), so edit mode always opens expanded. It then sets EDIT, hides the top
    /// panel and bottom tab, slides the edit panel and close button in, and slides the normal
    /// controls out.
    /// </summary>
    public void ClickEditMode(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);

        if (isActive)
        {
            editCloseButtonArrow.DORotate(new Vector3(0, 0, 0), 0.0f);
            isNowEditOpen = true;
            bottomTapPanelBack.gameObject.SetActive(true);
            bottomTapPanelBack.localPosition = editOpenPosY.localPosition;

            O_GameFlow.Instance.nowGameState = GameState.EDIT;
            FadeControl(topPanel, false);
            M_EventManager.Instance.PostNotification(EventType.EDIT_MODE_CHANGE, this, true);
            M_EventManager.Instance.PostNotification(EventType.CONTROL_ACTIVE_BOTTOM_TAP, this, false);
            
            bottomObjectEditPanel.gameObject.SetActive(true);
            bottomObjectEditPanel.DOKill();
            bottomObjectEditPanel.DOLocalMoveY(0f, 0.4f).SetEase(Ease.OutQuart);
            editCloseButton.gameObject.SetActive(true);
            editCloseButton.DOKill();
            editCloseButton.DOLocalMoveY(editCloseButtonOpenPos.localPosition.y, 0.4f).SetEase(Ease.OutQuart);

            bottomButtons.DOKill();
            bottomButtons.DOLocalMoveY(bottomButtonsFirstPosY, 0.4f).SetEase(Ease.InQuart);
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveY(skillUsePanelFirstPosY, 0.4f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                skillIconManager.enabled = false;
            });
            autoButton.DOKill();
            autoButton.DOLocalMoveY(autoButtonFirstPosY, 0.4f).SetEase(Ease.InQuart);
        }
        else
        {
            // The game state becomes NORMAL before REMOVE_OBJECT_BUTTON_INACTIVE is posted. So
            // when this class's own handler for that event runs, its EDIT check fails: it hides
            // the remove button and skips ControlNowSelect. EditComplete is called last, after
            // every slide has started.
            if(nowSelectObject != null)
            {
                nowSelectObject.ControlZ(false);
            }

            O_GameFlow.Instance.nowGameState = GameState.NORMAL;
            FadeControl(topPanel, true);
            M_EventManager.Instance.PostNotification(EventType.EDIT_MODE_CHANGE, this, false);
            M_EventManager.Instance.PostNotification(EventType.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);

            bottomButtons.DOKill();
            bottomButtons.DOLocalMoveY(0f, 0.4f).SetEase(Ease.OutQuart);
            skillIconManager.enabled = isNowSkillOpen;
            skillUsePanel.DOKill();
            skillUsePanel.DOLocalMoveY(0f, 0.4f).SetEase(Ease.OutQuart);
            autoButton.DOKill();
            autoButton.DOLocalMoveY(0f, 0.4f).SetEase(Ease.OutQuart);
            bottomObjectEditPanel.DOKill();
            bottomObjectEditPanel.DOLocalMoveY(bottomObjectEditPanelFirstPosY, 0.4f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                bottomObjectEditPanel.gameObject.SetActive(false);
            });

            editCloseButton.DOKill();
            editCloseButton.DOLocalMoveY(editCloseButtonFirstPos.localPosition.y, 0.4f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                editCloseButton.gameObject.SetActive(false);
            });

            M_DataManager.Instance.EditComplete();
        }

    }

    /// <summary>
    /// Waits 0.5 seconds through ShowBookDetail, then opens the book entry for the live type and
    /// index taken from M_DataManager.liveInfo.
    /// </summary>
    private void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
    {
        StartCoroutine(ShowBookDetail(param));
    }

    public IEnumerator ShowBookDetail(KeyValuePair<LiveType, int> param)
    {
        yield return new WaitForSeconds(0.5f);
        OnClickShowBook(M_DataManager.Instance.liveInfo[param.Key][param.Value]);
    }



    /// <summary>
    /// Builds localization keys by appending liveIndex to a per-type prefix, so fish index 3 uses
    /// the fish prefix followed by "3". Only ANIMAL, FISH and SPECIAL set prefixes and have book
    /// size and position entries; any other liveType reaches a missing key in bookLiveImageSize.
    /// </summary>
    private void OnClickShowBook(J_LiveInfo param)
    {
        M_SoundManager.Instance.click.Play();

        string tmpName = string.Empty;
        string tmpDesciption = string.Empty;

        switch((LiveType)param.liveType)
        {
            case LiveType.ANIMAL:
                tmpName = "동물이름";
                tmpDesciption = "동물설명";
                break;
            case LiveType.FISH:
                tmpName = "물고기이름";
                tmpDesciption = "물고기설명";
                break;
            case LiveType.SPECIAL:
                tmpName = "부화이름";
                tmpDesciption = "부화설명";
                break;
        }

        // The detail line joins the localized level label, the live's current level and its
        // localized name with single spaces.
        bookDetailDescriptionText.text = LocalizationManager.instance.GetLocalizedValue(tmpDesciption + param.liveIndex);
        bookDetailDetailText.text =
            LocalizationManager.instance.GetLocalizedValue("레벨")
            + " " + M_DataManager.Instance.dbUser.nowLiveLevel[(LiveType)param.liveType][param.liveIndex]
            + " " + LocalizationManager.instance.GetLocalizedValue(tmpName + param.liveIndex);
        // The coin line is the create coin for the live at its current level, then " /" and the
        // delay time, for example "120 /5".
        bookDetailCoinText.text =
             (VarList.GetCreateCoin((LiveType)param.liveType, param.liveIndex, M_DataManager.Instance.dbUser.nowLiveLevel[(LiveType)param.liveType][param.liveIndex])) + " /" + param.createCoinDelayTime;
        bookDetailAnimalImage.sprite = LiveSprite[(LiveType)param.liveType][param.liveIndex];
        // Scale and Y come from the per-type arrays mapped in Awake. SetNativeSize then resets the
        // rect size to the sprite's own size, which leaves localScale untouched.
        bookDetailAnimalImage.transform.localScale = Vector3.one * bookLiveImageSize[(LiveType)param.liveType][param.liveIndex];
        bookDetailAnimalImage.transform.localPosition = new Vector3(bookDetailAnimalImage.transform.localPosition.x, bookLiveImagePosY[(LiveType)param.liveType][param.liveIndex], bookDetailAnimalImage.transform.localPosition.z);
        bookDetailAnimalImage.SetNativeSize();
        ClickBookDetailPanel(true);
    }


    /// <summary>
    /// Fades a popup's contents instead of scaling them. Showing fades the backdrop to 0.9 over 0.3
    /// seconds and the contents to full over 0.5; hiding snaps every alpha to 0 and deactivates the
    /// panel at once. tmpPanel must carry an Image.
    /// </summary>
    public void ActivePopUpControlFade(bool tmpIsActive, GameObject tmpPanel, Transform tmpPopUp)
    {
        Image[] tmpImages = tmpPopUp.GetComponentsInChildren<Image>(true);
        Text[] tmpTexts = tmpPopUp.GetComponentsInChildren<Text>(true);

        Image tmpPopUpI = tmpPanel.GetComponent<Image>();

        // 켜질경우
        if (tmpIsActive)
        {
            tmpPopUpI.DOKill();
            tmpPopUpI.DOFade(0.9f, 0.3f);
            tmpPanel.gameObject.SetActive(true);
            // image Fade
            for (int i = 0; i < tmpImages.Length; i++)
            {
                tmpImages[i].DOKill();
                tmpImages[i].DOFade(1f, 0.5f);
            }

            // text Fade
            for (int i = 0; i < tmpTexts.Length; i++)
            {
                tmpTexts[i].DOKill();
                tmpTexts[i].DOFade(1f, 0.5f);
            }
        }
        // 꺼질경우
        else
        {
            tmpPopUpI.DOKill();
            tmpPopUpI.DOFade(0f, 0f);


            tmpPanel.gameObject.SetActive(false);

            // image Fade
            for (int i = 0; i < tmpImages.Length; i++)
            {
                tmpImages[i].DOKill();
                tmpImages[i].DOFade(0f, 0f);
            }
            // text Fade
            for (int i = 0; i < tmpTexts.Length; i++)
            {
                tmpTexts[i].DOKill();
                tmpTexts[i].DOFade(0f, 0f);
            }
        }
    }



    /// <summary>
    /// Opening snaps one scale axis of the popup (Y to 0.8 when vertical, X to 0.9 otherwise),
    /// activates the panel, snaps the backdrop alpha to 0 and fades it to 0.9 over 0.5 seconds,
    /// then pops the axis to 1 with OutBack in 0.2 or 0.4 seconds. Closing snaps that axis and the
    /// alpha to 0 and deactivates the panel at once. tmpPanel must carry an Image.
    /// </summary>
    public void ActivePopUpControl(bool tmpIsActive, GameObject tmpPanel, Transform tmpPopUp, bool tmpIsVerticalShow)
    {
        if (tmpIsActive)
        {
            Image tmp = tmpPanel.GetComponent<Image>();
            if (tmpIsVerticalShow)
            {
                tmpPopUp.DOKill();
                tmpPopUp.DOScaleY(0.8f, 0f);
            }
            else
            {
                tmpPopUp.DOKill();
                tmpPopUp.DOScaleX(0.9f, 0f);
            }
            

            tmpPanel.SetActive(true);
            tmp.DOKill();
            tmp.DOFade(0f, 0f);
            tmp.DOFade(0.9f, 0.5f);
            if (tmpIsVerticalShow)
            {
                tmpPopUp.DOScaleY(1f, 0.2f).SetEase(Ease.OutBack);
            }
            else
            {
                tmpPopUp.DOScaleX(1f, 0.4f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            if (tmpIsVerticalShow)
            {
                tmpPopUp.DOKill();
                tmpPopUp.DOScaleY(0, 0f);
            }
            else
            {
                tmpPopUp.DOKill();
                tmpPopUp.DOScaleX(0, 0f);
            }
            Image tmp = tmpPanel.GetComponent<Image>();
            tmp.DOKill();
            tmp.DOFade(0f, 0f);

            tmpPanel.SetActive(false);
        }
    }



    /// <summary>
    /// Escape toggles the exit popup except during the tutorial; GetKeyDown is true for only one
    /// frame per press.
    /// </summary>
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && !isTutorial)
        {
            if(isExitPopUp)
            {
                ActivePopUpControl(false, gameExitPanel, gameExitPopUp, true);
            }
            else
            {
                ActivePopUpControl(true, gameExitPanel, gameExitPopUp, true);
            }
            isExitPopUp = !isExitPopUp;
        }
    }



    /// <summary>
    /// Reads the static transforms and hidden positions before any tween moves the panels, then
    /// builds the static sprite tables and the per-type dictionaries. The book dictionaries use
    /// Add, which throws on a duplicate key; each instance's dictionaries start empty, so Awake
    /// adds each key once.
    /// </summary>
    private void Awake()
    {
        InteractionTextStartPos = interactionTextStartPos;
        InteractionTextEndPos = interactionTextEndPos;

        skillUsePanelFirstPosY = skillUsePanel.localPosition.y;
        skillUsePanelFirstPosX = skillUsePanel.localPosition.x;
        captureButtonsFirstPosY = captureButtons.localPosition.y;
        bottomButtonsFirstPosY = bottomButtons.localPosition.y;
        autoButtonFirstPosY = autoButton.localPosition.y;
        bottomObjectEditPanelFirstPosY = bottomObjectEditPanel.localPosition.y;


        // Each loop allocates a static array of the inspector array's length and copies it element
        // by element, so both arrays hold the same sprite references.
        AnimalThumbnail = new Sprite[animalThumbnail.Length];
        for(int i = 0; i < AnimalThumbnail.Length; ++i)
        {
            AnimalThumbnail[i] = animalThumbnail[i];
        }
        FishThumbnail = new Sprite[fishThumbnail.Length];
        for(int i = 0; i < FishThumbnail.Length; ++i)
        {
            FishThumbnail[i] = fishThumbnail[i];
        }
        SpecialThumbnail = new Sprite[specailThumbnail.Length];
        for(int i = 0; i < SpecialThumbnail.Length; ++i)
        {
            SpecialThumbnail[i] = specailThumbnail[i];
        }
        ObjectThumbnail = new Sprite[objectThumbnail.Length];
        for (int i = 0; i < ObjectThumbnail.Length; ++i)
        {
            ObjectThumbnail[i] = objectThumbnail[i];
        }

        LiveThumbnail[LiveType.ANIMAL] = AnimalThumbnail;
        LiveThumbnail[LiveType.FISH] = FishThumbnail;
        LiveThumbnail[LiveType.SPECIAL] = SpecialThumbnail;

        AnimalSprite = new Sprite[animalSprite.Length];
        for (int i = 0; i < AnimalSprite.Length; ++i)
        {
            AnimalSprite[i] = animalSprite[i];
        }
        FishSprite = new Sprite[fishSprite.Length];
        for (int i = 0; i < FishSprite.Length; ++i)
        {
            FishSprite[i] = fishSprite[i];
        }
        SpecialSprite = new Sprite[specailSprite.Length];
        for (int i = 0; i < SpecialSprite.Length; ++i)
        {
            SpecialSprite[i] = specailSprite[i];
        }
        EggSprite = new Sprite[eggSprite.Length];
        for (int i = 0; i < EggSprite.Length; ++i)
        {
            EggSprite[i] = eggSprite[i];
        }
        GemSprite = new Sprite[gemSprite.Length];
        for (int i = 0; i < GemSprite.Length; ++i)
        {
            GemSprite[i] = gemSprite[i];
        }


        LiveSprite[LiveType.ANIMAL] = AnimalSprite;
        LiveSprite[LiveType.FISH] = FishSprite;
        LiveSprite[LiveType.SPECIAL] = SpecialSprite;
        LiveSprite[LiveType.EGG] = EggSprite;

        bookLiveImageSize.Add(LiveType.ANIMAL, bookAnimalImageSize);
        bookLiveImageSize.Add(LiveType.FISH, bookFishImageSize);
        bookLiveImageSize.Add(LiveType.SPECIAL, bookSpecialImageSize);

        bookLiveImagePosY.Add(LiveType.ANIMAL, bookAnimalImagePosY);
        bookLiveImagePosY.Add(LiveType.FISH, bookFishImagePosY);
        bookLiveImagePosY.Add(LiveType.SPECIAL, bookSpecialImagePosY);


    }

    
    /// <summary>
    /// Timeline in seconds: at 1 the first text appears in grey for 3; at 5 the white cover starts
    /// a 3 second fade; at 8.5 the second text shows and the intro sprite fades over 2; at 11.8 the
    /// achievement popup opens; at 12.3 the tutorial panel shows finger 0 and the controls slide
    /// in; at 12.8 the intro sprite is deactivated.
    /// </summary>
    public IEnumerator FirstTutorialCor()
    {

        yield return new WaitForSeconds(1f);
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼0"), new Color(0.4f, 0.4f, 0.4f), 3f));

        yield return new WaitForSeconds(4f);


        whiteCover.GetComponent<Image>().DOKill();
        whiteCover.GetComponent<Image>().DOFade(0f, 3f);

        yield return new WaitForSeconds(3.5f);

        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼1"), VarList.interactionTextBasicColor, 3f));
        firstTutorialSprite.DOKill();
        firstTutorialSprite.DOFade(0f, 2f);

        yield return new WaitForSeconds(3.3f);
        ClickAchievementPanel(true);
        yield return new WaitForSeconds(0.5f);
        tutorialPanel.SetActive(true);
        TutorialFingerControl();
        bottomButtons.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);
        skillUsePanel.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);
        autoButton.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);
        FadeControl(topPanel, true);
        yield return new WaitForSeconds(0.5f);
        firstTutorialSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// At index 0 it only shows child 0; otherwise it hides child index-1 and shows child index.
    /// Callers therefore increment tutorailIndex before calling it.
    /// </summary>
    private void TutorialFingerControl()
    {
        if (tutorailIndex == 0)
        {
            tutorialPanel.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            tutorialPanel.transform.GetChild(tutorailIndex - 1).gameObject.SetActive(false);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// One branch per step. Each performs the action the finger points at, hides the current child,
    /// increments the index and shows the next finger, either directly, after an Invoke delay or at
    /// the end of a text coroutine. Invoke looks up TutorialFingerControl by its name string, so
    /// renaming that method silently stops those delayed steps.
    /// </summary>
    public void ClickTutorialFinger()
    {
        M_SoundManager.Instance.click.Play();
        if (tutorailIndex == 0)
        {
            ClickAchievementPanel(false);
            ++tutorailIndex;
            TutorialFingerControl();
        }
        else if (tutorailIndex == 1)
        {
            // Step 1 creates an animal through the real create button and reports the
            // create-animal interaction so the quiz system counts it.
            createButton.ClickCreateAnimal();
            M_EventManager.Instance.PostNotification(EventType.HAPPEN_INTERACTION, this, QuizType.INTER_CREATE_ANIMAL);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 1f);
        }
        else if (tutorailIndex == 2)
        {
            ClickBookDetailPanel(false);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            StartCoroutine(TutorialCorIndex2());
            ++tutorailIndex;
        }
        else if (tutorailIndex == 3)
        {
            ClickAchievementPanel(true);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 4)
        {
            scrollViewQuiz.ClickReward();
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 5)
        {
            ClickAchievementPanel(false);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            StartCoroutine(TutorialCorIndex4());
        }
        else if (tutorailIndex == 6)
        {
            bottomTapParent.OnTapClick(2);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 7)
        {
            // Step 7 buys the first item in the list, then calls TutorialFingerControl directly,
            // which hides finger 7 and shows finger 8.
            likeObjectContnet.GetChild(0).GetComponent<UI_InGameBuyTapElement>().ClickBuy();
            ++tutorailIndex;
            TutorialFingerControl();
        }
        else if (tutorailIndex == 8)
        {
            ClickEditMode(true);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 9)
        {
            // Step 9 activates the first edit element. The new step's drag hint then runs from the
            // first active object to tutorialDragPos0, which requires activeObjectList to be
            // non-empty. The touch panel moves under the tutorial panel while the player drags.
            likeObjectEditContnet.GetChild(0).GetComponent<UI_InGameEditElement>().ClickActive();
            ++tutorailIndex;
            TutorialFingerControl();
            tutorialPanel.transform.GetChild(tutorailIndex).GetComponent<O_FingerDrag>().StartMove(O_GameFlow.Instance.activeObjectList[0].trans, tutorialDragPos0, 1f);
            touchPanel.transform.parent = tutorialPanel.transform;
        }
        else if (tutorailIndex == 10)
        {
            // Step 10 hides child 12 explicitly; TutorialFingerControl then hides child 10 and
            // shows 11. The touch panel returns under touchAndRemovePanel at sibling index 0, so
            // it is drawn first among its siblings.
            tutorialPanel.transform.GetChild(12).gameObject.SetActive(false);
            ++tutorailIndex;
            TutorialFingerControl();
            tutorialPanel.GetComponent<Image>().raycastTarget = true;
            touchPanel.transform.parent = touchAndRemovePanel.transform;
            touchPanel.transform.SetSiblingIndex(0);
        }
        else if (tutorailIndex == 11)
        {
            // Step 11 checks the edit-complete button. If it is interactable, edit mode closes and
            // TutorialCorIndex11 runs. Otherwise the step goes back to 10: child 11 is hidden,
            // child 10 is shown again (child 9 is hidden on the way) and the drag hint restarts.
            if (editCompleteButton.interactable)
            {
                ClickEditMode(false);
                tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
                ++tutorailIndex;
                StartCoroutine(TutorialCorIndex11());
            }
            else
            {
                tutorialPanel.transform.GetChild(11).gameObject.SetActive(false);
                touchPanel.transform.parent = tutorialPanel.transform;
                --tutorailIndex;
                TutorialFingerControl();
                tutorialPanel.transform.GetChild(tutorailIndex).GetComponent<O_FingerDrag>().StartMove(O_GameFlow.Instance.activeObjectList[0].trans, tutorialDragPos0, 1f);
            }

        }
        else if (tutorailIndex == 12)
        {
            // Step 12 is reached through OnTutorialNearObject, which has already hidden the child;
            // here only the index moves on and the texts play.
            ++tutorailIndex;
            StartCoroutine(TutorialCorIndex12());
        }
        else if (tutorailIndex == 13)
        {
            ClickAchievementPanel(true);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 14)
        {
            scrollViewQuiz.ClickReward();
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 15)
        {
            ClickAchievementPanel(false);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            StartCoroutine(TutorialCorIndex15());
        }
        else if (tutorailIndex == 16)
        {
            createButton.ClickCreateAnimal();
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            StartCoroutine(TutorialCorIndex16());
        }
        else if (tutorailIndex == 17)
        {
            // Step 17 is driven by OnTutorialFirstMerge rather than by a direct tap on the finger.
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            touchPanel.transform.parent = touchAndRemovePanel.transform;
            touchPanel.transform.SetSiblingIndex(0);
            Invoke("TutorialFingerControl", 1f);
        }
        else if (tutorailIndex == 18)
        {
            ClickBookDetailPanel(false);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            StartCoroutine(TutorialCorIndex17());
        }
        else if (tutorailIndex == 19)
        {
            bottomTapParent.OnTapClick(1);
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
            Invoke("TutorialFingerControl", 0.5f);
        }
        else if (tutorailIndex == 20)
        {
            // Step 20 calls the upgrade. The tutorial then ends in TutorialCorIndex20, which
            // LevelUpCor starts while isTutorial is still true.
            homeTreeUprade.ClickUpgrade();
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ++tutorailIndex;
        }
    }

    /// <summary>
    /// Starts the gold fruit routine, hides the tutorial canvas and panel, clears isTutorial and
    /// saves completion. The non-tutorial branch of Start also calls StartGoldFruitCor, so the
    /// routine starts whichever way the session begins.
    /// </summary>
    private void EndTutorial()
    {
        goldFruitManager.StartGoldFruitCor();
        tutorialCanvas.enabled = false;
        tutorialCanvas.gameObject.SetActive(false);
        tutorialPanel.SetActive(false);
        isTutorial = false;
        M_DataManager.Instance.OnUpdateIsCompleteTutorial();
    }

    /// <summary>
    /// Shows the last two texts 3 seconds apart and ends the tutorial immediately after posting the
    /// second.
    /// </summary>
    public IEnumerator TutorialCorIndex20()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼11"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼12"), VarList.interactionTextBasicColor, 3f));
        EndTutorial();
    }

    public IEnumerator TutorialCorIndex17()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼10"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
    }

    /// <summary>
    /// Acts only at step 17: it hides that child, reuses ClickTutorialFinger to advance and reports
    /// the first-merge interaction.
    /// </summary>
    private void OnTutorialFirstMerge()
    {
        if (tutorailIndex == 17)
        {
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ClickTutorialFinger();
            M_EventManager.Instance.PostNotification(EventType.HAPPEN_INTERACTION, this, QuizType.INTER_FIRST_MERGE);
        }
    }

    /// <summary>
    /// Needs at least two active animals: the drag hint runs from the first to the second, and the
    /// touch panel moves under the tutorial panel for the merge.
    /// </summary>
    public IEnumerator TutorialCorIndex16()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼9"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
        tutorialPanel.transform.GetChild(tutorailIndex).GetComponent<O_FingerDrag>().StartMove(O_GameFlow.Instance.activeAnimalList[0].trans, O_GameFlow.Instance.activeAnimalList[1].trans, 1f);
        touchPanel.transform.parent = tutorialPanel.transform;
    }

    public IEnumerator TutorialCorIndex15()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼8"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
    }

    public IEnumerator TutorialCorIndex12()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼6"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼7"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
    }

    /// <summary>
    /// Acts only at step 12 after TutorialCorIndex11 has finished. It advances the step, moves the
    /// touch panel back and reports the create-object interaction.
    /// </summary>
    private void OnTutorialNearObject()
    {
        if (tutorailIndex == 12 && isTutorial11Finish)
        {
            tutorialPanel.transform.GetChild(tutorailIndex).gameObject.SetActive(false);
            ClickTutorialFinger();
            touchPanel.transform.parent = touchAndRemovePanel.transform;
            touchPanel.transform.SetSiblingIndex(0);
            M_EventManager.Instance.PostNotification(EventType.HAPPEN_INTERACTION, this, QuizType.INTER_CREATE_OBJECT);
        }
    }

    /// <summary>
    /// Sets isTutorial11Finish last, so the near-object event is accepted only once the drag hint
    /// from the first animal to the first object is running.
    /// </summary>
    public IEnumerator TutorialCorIndex11()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼5"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
        tutorialPanel.transform.GetChild(tutorailIndex).GetComponent<O_FingerDrag>().StartMove(O_GameFlow.Instance.activeAnimalList[0].trans, O_GameFlow.Instance.activeObjectList[0].trans, 1f);
        touchPanel.transform.parent = tutorialPanel.transform;

        isTutorial11Finish = true;
    }

    public IEnumerator TutorialCorIndex4()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼4"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
    }

    public IEnumerator TutorialCorIndex2()
    {
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼2"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        M_EventManager.Instance.PostNotification(EventType.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("튜토리얼3"), VarList.interactionTextBasicColor, 3f));
        yield return new WaitForSeconds(3f);
        TutorialFingerControl();
    }

    /// <summary>
    /// Waits one frame, then hooks IapManager's loading delegates and applies the saved object
    /// active mode. It registers listeners, then splits into the tutorial or the normal start.
    /// Finally it restores sound, language and the time sale countdown.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        IapManager.Instance.loadingBlockOn += OnLoadingPanel;
        IapManager.Instance.loadingBlockOff += OffLoadingPanel;

        O_GameFlow.Instance.isNowObjectActiveModeOn = M_DataManager.Instance.dbUser.isNowObjectActiveModeOn;

        if (O_GameFlow.Instance.isNowObjectActiveModeOn)
        {
            M_EventManager.Instance.PostNotification(EventType.OBJECT_ACTIVE_MODE, this, true);

            objectActiveModeImage.sprite = objectActiveOnSprite;
        }
        else
        {
            M_EventManager.Instance.PostNotification(EventType.OBJECT_ACTIVE_MODE, this, false);

            objectActiveModeImage.sprite = objectActiveOffSprite;
        }

        // Resets timeScale to 1 so the WaitForSeconds delays and default tweens in this scene run
        // at normal speed, whatever value was set before.
        Time.timeScale = 1f;
        InitEventListener();
        captureButtons.gameObject.SetActive(false);
        bottomObjectEditPanel.gameObject.SetActive(false);

        isTutorial = !(M_DataManager.Instance.dbUser.isCompleteTutorial);
        if(isTutorial)
        {
            StartCoroutine(FirstTutorialCor());
        }
        else
        {
            tutorialCanvas.enabled = false;
            tutorialCanvas.gameObject.SetActive(false);

            tutorialPanel.SetActive(false);
            whiteCover.GetComponent<Image>().DOKill();
            whiteCover.GetComponent<Image>().DOFade(0f, 2f);
            firstTutorialSprite.gameObject.SetActive(false);

            bottomButtons.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);
            skillUsePanel.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);
            autoButton.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack);

            FadeControl(topPanel, true);
            goldFruitManager.StartGoldFruitCor();
            M_DataManager.Instance.OnUpdateVisitCount();
            // The rate popup appears only on the visit whose count equals
            // VarList.ratePopUpVisitCount exactly, checked after the count is incremented.
            if (VarList.ratePopUpVisitCount == M_DataManager.Instance.dbUser.visitCount)
            {
                ClickActiveRatePanel();
            }
        }

        skillIconManager.enabled = false;

        achievementPanel.SetActive(false);
        bookPanel.SetActive(false);
        sunshineCanvas.gameObject.SetActive(false);

        // The offline reward is offered only after the tutorial has been completed.
        if(M_DataManager.Instance.dbUser.isCompleteTutorial)
        {
            SetUnconnectedRewardPanel();
        }

        // Each flag is stored inverted, then flipped back by SetBgm or SetSfx, which also saves it
        // again and shows the matching icon. Example: saved BGM mute false gives true here; SetBgm
        // then sets it to false, saves false and shows the on icon.
        isBgmMute = !M_DataManager.Instance.dbUser.isBGMMute;
        SetBgm();
        isSfxMute = !M_DataManager.Instance.dbUser.isSFXMute;
        SetSfx();

        if(!isBgmMute)
        {
            M_SoundManager.Instance.BGM.Play();
        }

        // Reapplying the saved language also saves it again and posts CHANGE_LANGUAGE to every
        // listener.
        ChangeLanguage((int)M_DataManager.Instance.dbUser.nowLanguage);
        CheckTimeSale();
    }


    bool isBgmMute = false;
    bool isSfxMute = false;

    public GameObject bgmOnObject;
    public GameObject bgmOffObject;

    public GameObject sfxOnObject;
    public GameObject sfxOffObject;


    public Button languageKorean;
    public Button languageEnglish;


    /// <summary>
    /// Works out time since lastQuitTime using UnbiasedTime. Below
    /// VarList.unconnectedRewardMinSeconds nothing happens; above the max, the seconds are capped
    /// at the max. The coin rate is at least 1.
    /// </summary>
    public void SetUnconnectedRewardPanel()
    {
        int tmpInt = (int)(UnbiasedTime.Instance.Now() - M_DataManager.Instance.dbUser.lastQuitTime).TotalSeconds;
        if (tmpInt >= VarList.unconnectedRewardMinSeconds)
        {
            if (tmpInt >= VarList.unconnectedRewardMaxSeconds)
            {
                tmpInt = VarList.unconnectedRewardMaxSeconds;
            }
            
            int tmpInt2 = 1;

            if(M_DataManager.Instance.dbUser.nowCoinPerSecond > tmpInt2)
            {
                tmpInt2 = M_DataManager.Instance.dbUser.nowCoinPerSecond;
            }
            // Dividing by 0.1f multiplies by 10: a rate of 5 over 600 seconds gives 5 * 600 / 0.1
            // = 30000.
            unconnectedReward = (int)((tmpInt2 * tmpInt) / 0.1f);

            unconnectedRewardTextPanelAmountText.text = unconnectedReward.ToString();

            // The gauge shows the capped seconds as a fraction of the max, so it reaches 1 at or
            // beyond the cap.
            unconnectedRewardHeartGaugeFront.fillAmount = (float)tmpInt / (float)VarList.unconnectedRewardMaxSeconds;

            ClickUnconnectedRewardPanel(true);
        }
    }

    /// <summary>
    /// Toggles the credit panel; isCredit mirrors its active state.
    /// </summary>
    public void ClickCredit()
    {
        if(isCredit)
        {
            creditPanel.SetActive(false);
            isCredit = false;
        }
        else
        {
            creditPanel.SetActive(true);
            isCredit = true;
        }
       
    }


    /// <summary>
    /// Grants the base reward as a float coin gain, clears it and saves a new last quit time, so
    /// the next check counts from now.
    /// </summary>
    public void ClickUncnnectedRewardGeneralRecieve()
    {

        M_EventManager.Instance.PostNotification(EventType.SHOW_GET_REWARD, this, true);

        M_SoundManager.Instance.click.Play();

        M_EventManager.Instance.PostNotification(EventType.GAIN_COIN_UI, this, (float)unconnectedReward);
        unconnectedReward = 0;
        M_DataManager.Instance.OnUpdateLastQuitTime();
        ClickUnconnectedRewardPanel(false);
    }




    public void ClickUnconnectedRewardPanel(bool isActive)
    {
        // Like most click handlers here, posts SET_IS_POSSIBLE_CAMERA_ZOOM with false before
        // changing the UI.
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(isActive, unconnectedRewardPanel, unconnectedRewardPopUp, true);
    }

    /// <summary>
    /// Handles the VIDEO_REWARD event and restarts the BGM that ClickReward stopped, unless it is
    /// muted. Gem rewards add VarList.afterAdsRewardGem and start a cooldown; unconnected rewards
    /// pay double and reset the quit time; gold apple pays 300 times the coin rate, or 300 when the
    /// rate is 0 or less.
    /// </summary>
    private void OnVideoReward(RewardType param)
    {
        M_SoundManager.Instance.gain.Play();
        if(!isBgmMute)
        {
            M_SoundManager.Instance.BGM.Play();
        }
        switch (param)
        {
            case RewardType.GainGem:
                M_EventManager.Instance.PostNotification(EventType.AFTER_GAIN_GEM, this);
                M_EventManager.Instance.PostNotification(EventType.SHOW_GET_REWARD, this, false);
                M_EventManager.Instance.PostNotification(EventType.GAIN_GEM_UI, this, VarList.afterAdsRewardGem);
                M_EventManager.Instance.PostNotification(EventType.START_GAIN_GEM_COOLTIME, this);
                break;

            case RewardType.Unconnected:
                M_EventManager.Instance.PostNotification(EventType.AFTER_GAIN_COIN, this);
                M_EventManager.Instance.PostNotification(EventType.SHOW_GET_REWARD, this, true);
                M_EventManager.Instance.PostNotification(EventType.GAIN_COIN_UI, this, unconnectedReward * 2f);
                M_DataManager.Instance.OnUpdateLastQuitTime();
                unconnectedReward = 0;
                break;

            case RewardType.GoldApple:
                M_EventManager.Instance.PostNotification(EventType.AFTER_GAIN_COIN, this);
                M_EventManager.Instance.PostNotification(EventType.SHOW_GET_REWARD, this, true);

                float tmpFloat = 0;
                if (M_DataManager.Instance.dbUser.nowCoinPerSecond > 0)
                {
                    tmpFloat = 300 * M_DataManager.Instance.dbUser.nowCoinPerSecond;
                }
                else
                {
                    tmpFloat = 300;
                }
                M_EventManager.Instance.PostNotification(EventType.GAIN_COIN_UI, this, tmpFloat);
                break;
        }


    }





    /// <summary>
    /// Shows the same amount OnVideoReward grants for a gold apple: 300 times the coin rate, or
    /// "300" when the rate is 0 or less.
    /// </summary>
    public void ClickAcitveGoldApplePanel()
    {
        M_SoundManager.Instance.click.Play();

        if (M_DataManager.Instance.dbUser.nowCoinPerSecond > 0)
        {
            goldAppleCoinAmount.text = (M_DataManager.Instance.dbUser.nowCoinPerSecond * 300).ToString();
        }
        else
        {
            goldAppleCoinAmount.text = "300";
        }

        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(true, goldApplePanel, goldApplePopUp, true);
    }

    public void ClickInactiveGoldApplePanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, goldApplePanel, goldApplePopUp, true);
    }




    public void ClickAcitveTimeSalePanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(true, timeSalePanel, timeSalePopUp, true);
    }

    public void ClickInactiveTimeSalePanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, timeSalePanel, timeSalePopUp, true);
    }


    public void ClickActiveRatePanel()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(true, rateUsPanel, rateUsPopUp, true);
    }



    public void ClickInactiveRatePanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, rateUsPanel, rateUsPopUp, true);
    }

    /// <summary>
    /// Snaps both tapes flat, grows them to full height over 0.3 seconds and initializes the
    /// element with the egg before the popup opens.
    /// </summary>
    public void ClickAcitveEggClickPanel(O_Egg tmpEggIndex)
    {
        M_SoundManager.Instance.click.Play();
        eggClickTape1.DOKill();
        eggClickTape1.DOScaleY(0f, 0f);
        eggClickTape1.DOScaleY(1f, 0.3f);
        eggClickTape2.DOKill();
        eggClickTape2.DOScaleY(0f, 0f);
        eggClickTape2.DOScaleY(1f, 0.3f);
        eggClickElement.Init(tmpEggIndex);
        ActivePopUpControl(true, eggClickPanel, eggClickPopUp, true);
    }

    /// <summary>
    /// Snaps both tapes flat immediately so they are hidden the next time the popup opens.
    /// </summary>
    public void ClickInactiveEggClickPanel()
    {
        M_SoundManager.Instance.click.Play();
        eggClickTape1.DOKill();
        eggClickTape1.DOScaleY(0f, 0f);
        eggClickTape2.DOKill();
        eggClickTape2.DOScaleY(0f, 0f);
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, eggClickPanel, eggClickPopUp, true);
    }

    /// <summary>
    /// Initializes the element with the nest, opens the popup, then starts the element's timer once
    /// the panel is active.
    /// </summary>
    public void ClickAcitveEggPanel(O_Nest tmpNest)
    {
        M_SoundManager.Instance.click.Play();
        eggElement.Init(tmpNest);
        ActivePopUpControl(true, eggPanel, eggPopUp, true);
        eggElement.StartTimerCor();
    }

    public void ClickInactiveEggPanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, eggPanel, eggPopUp, true);
    }






    /// <summary>
    /// Opens with a horizontal pop (scale X) after initializing the nest element with the egg.
    /// </summary>
    public void ClickAcitveNestPanel(O_Egg tmpNest)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        nestElement.Init(tmpNest);
        ActivePopUpControl(true, nestPanel, nestPopUp, false);
    }

    /// <summary>
    /// Posts CLICK_CLOSE_NEST_UI before closing, so listeners know the nest view ended.
    /// </summary>
    public void ClickInactiveNestPanel()
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.CLICK_CLOSE_NEST_UI, this, false);
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(false, nestPanel, nestPopUp, false);
    }


    public void ClickAchievementPanel(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(isActive, achievementPanel, achievementPopUp, false);
    }

    public void ClickSettingPanel(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(isActive, settingPanel, settingPopUp, true);
    }

    public void ClickBookPanel(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(isActive, bookPanel, bookPopUp, false);
    }

    /// <summary>
    /// Opens or closes the detail popup with a vertical pop; on opening, the tape grows from 0 over
    /// 0.3 seconds, and on closing it is snapped flat.
    /// </summary>
    public void ClickBookDetailPanel(bool isActive)
    {
        M_SoundManager.Instance.click.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        ActivePopUpControl(isActive, bookDetailPanel, bookDetailPopUp, true);
        bookDetailPopUpTape.gameObject.SetActive(isActive);
        if(isActive)
        {
            bookDetailPopUpTape.DOKill();
            bookDetailPopUpTape.DOScaleY(0f, 0f);
            bookDetailPopUpTape.DOScaleY(1f, 0.3f);
        }
        else
        {
            bookDetailPopUpTape.DOKill();
            bookDetailPopUpTape.DOScaleY(0f, 0f);
        }
    }

    /// <summary>
    /// Yes quits the application; no closes the popup and clears isExitPopUp so the next Escape
    /// opens it again.
    /// </summary>
    public void ClickExit(bool isYes)
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        if (isYes)
        {
            Application.Quit();
        }
        else
        {
            ActivePopUpControl(false, gameExitPanel, gameExitPopUp, true);
            isExitPopUp = false;
        }
    }

    /// <summary>
    /// Hands saved data clearing to the data manager.
    /// </summary>
    public void ClickDataClear()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        M_DataManager.Instance.DataClear();
    }




    public void ClickRestart()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        // Posts CHANGE_SCENE with 2.
        M_EventManager.Instance.PostNotification(EventType.CHANGE_SCENE, this, 2);
    }

    public void ClickShare()
    {
        M_SoundManager.Instance.capture.Play();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        StartCoroutine(ClickShareCor());

    }

    /// <summary>
    /// Hides the capture buttons and waits one frame so the hidden state is rendered before Share
    /// is called, then shows them again after 1 second.
    /// </summary>
    public IEnumerator ClickShareCor()
    {
        captureButtons.gameObject.SetActive(false);
        yield return null;
        M_ThirdPartyManager.Instance.Share();
        yield return new WaitForSeconds(1);
        captureButtons.gameObject.SetActive(true);
    }

    public void ClickBuyNoAds()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickRestore()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickRate()
    {
        M_ThirdPartyManager.Instance.ClickRate();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickFacebook()
    {
        M_ThirdPartyManager.Instance.ClickExtraFacebook();
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickYoutube()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        M_ThirdPartyManager.Instance.ClickExtraYoutube();
    }

    public void ClickLeaderboard()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickAchievement()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
    }

    public void ClickQuit()
    {
        M_EventManager.Instance.PostNotification(EventType.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);
        Application.Quit();
    }

    public void BuyGem(int param)
    {
        IapManager.Instance.BuyGem(param);
    }

    /// <summary>
    /// Flips the BGM mute flag, saves it with true as the BGM selector and shows the matching icon.
    /// SetSfx does the same for effects with false as the selector.
    /// </summary>
    public void SetBgm()
    {
        if(isBgmMute)
        {
            isBgmMute = false;
            M_DataManager.Instance.OnUpdateSoundMute(true, isBgmMute);

            bgmOnObject.SetActive(true);
            bgmOffObject.SetActive(false);
        }
        else
        {
            isBgmMute = true;
            M_DataManager.Instance.OnUpdateSoundMute(true, isBgmMute);
            bgmOnObject.SetActive(false);
            bgmOffObject.SetActive(true);
        }
    }


    public void SetSfx()
    {
        if (isSfxMute)
        {
            isSfxMute = false;
            M_DataManager.Instance.OnUpdateSoundMute(false, isSfxMute);
            sfxOnObject.SetActive(true);
            sfxOffObject.SetActive(false);
        }
        else
        {
            isSfxMute = true;
            M_DataManager.Instance.OnUpdateSoundMute(false, isSfxMute);
            sfxOnObject.SetActive(false);
            sfxOffObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the localization and saves the choice. Only KOREAN and ENGLISH disable their own
    /// button and enable the other; any other value leaves both buttons as they were.
    /// CHANGE_LANGUAGE is posted last so listeners read the new texts.
    /// </summary>
    public void ChangeLanguage(int param)
    {
        LocalizationManager.instance.ChangeLocalizedText((LanguageType)param);

        M_DataManager.Instance.OnUpdateNowLanguage((LanguageType)param);

        switch((LanguageType)param)
        {
            case LanguageType.KOREAN:
                languageKorean.interactable = false;
                languageEnglish.interactable = true;
                break;

            case LanguageType.ENGLISH:
                languageKorean.interactable = true;
                languageEnglish.interactable = false;
                break;
        }

        M_EventManager.Instance.PostNotification(EventType.CHANGE_LANGUAGE, this);
    }

    /// <summary>
    /// Stops the BGM, records the reward type on M_ThirdPartyManager and closes the panel the
    /// reward came from, then shows the rewarded ad. OnVideoReward later handles the VIDEO_REWARD
    /// event for that type.
    /// </summary>
    public void ClickReward(int param)
    {
        M_SoundManager.Instance.BGM.Stop();
        M_SoundManager.Instance.click.Play();
        M_ThirdPartyManager.Instance.nowRewardType = (RewardType)param;
        switch ((RewardType)param)
        {
            case RewardType.Unconnected:
                ClickUnconnectedRewardPanel(false);
                break;

            case RewardType.GoldApple:
                M_EventManager.Instance.PostNotification(EventType.INACTIVE_GOLD_APPLE, this);
                ClickInactiveGoldApplePanel();
                break;
        }

        M_ThirdPartyManager.Instance.ShowRewardAd();
    }

    public void ClickBuyPackage(int param)
    {
        M_SoundManager.Instance.click.Play();
        IapManager.Instance.BuyPakage(param);
    }
}
