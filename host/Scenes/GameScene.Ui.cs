// Part of the start: the game scene's UI half, as the scene file would hold it. One screen-space canvas
// "UI" (1242x2208, origin at the centre) carries UI_InGameUIManager as its first component, so its Awake
// fills the sprite statics before any other UI Start. Under it, back to front: the touch panel and the
// remove button, the river lock icon, the top HUD, the bottom bar, the auto button, the skill icons, the
// tab panels, the edit drawer, the capture buttons, the popups, the reward fly-in, the sunshine and song
// overlays, the floating texts, the white cover, the loading block and the tutorial fingers. Panels the
// manager switches off one frame after load (achievements, book, sunshine, tab panels, edit drawer) are
// on at load so their children's Start registers their listeners.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        // Where the sliding HUD parts rest before the manager slides them in (to local y 0 / x 0).
        const float HiddenBelow = -400f, SkillsClosedX = -200f, PanelHiddenY = -1600f;

        /// <summary>
        /// Call order matters twice. Each part reads what earlier parts put in UiParts. Siblings
        /// made later draw over earlier ones, so this order also runs from back (touch panel) to
        /// front (tutorial).
        /// </summary>
        static partial void BuildUi(Refs refs)
        {
            var u = new UiParts();
            refs.ui = u;
            // The prefabs come first because BuildOverlays gives u.interactionText to the text
            // pool as its template.
            BuildUiPrefabs(u);

            GameObject ui = SceneKit.Ui("UI", null);
            ((RectTransform)ui.transform).sizeDelta = new Vector2(1242, 2208);
            ui.AddComponent<Canvas>();
            u.uiManager = ui.AddComponent<UI_InGameUIManager>();
            u.root = ui.transform;

            // This has to run before BuildTop, which lists u.riverLock among the fish lock's
            // inactive objects.
            BuildTouchLayer(u);
            // BuildTop has to run before BuildBottom, which hands u.animalCount to the create
            // button. It also has to run before BuildOverlays, which aims the reward fly-in at
            // u.uiHeart and u.uiGem.
            BuildTop(u);
            BuildBottom(u);
            BuildSkills(u);
            BuildTabPanels(u);
            BuildEdit(u);
            BuildCapture(u);
            BuildPopups(u);
            BuildOverlays(u);
            BuildTutorial(u);
            // This runs last. It copies the river locks and icons gathered by the earlier parts,
            // and anything added after the copy is not included.
            BuildManagerData(u);

            // the EventSystem object, with the drag threshold helper
            GameObject es = SceneKit.Obj("EventSystem", null);
            EventSystem eventSystem = es.AddComponent<EventSystem>();
            O_ScrollSens sens = es.AddComponent<O_ScrollSens>();
            // O_ScrollSens takes its EventSystem through a non-public field set by name.
            // SetPrivate throws if no field by that name exists.
            SetPrivate(sens, "eventSystem", eventSystem);

            refs.uiManager = u.uiManager;
            refs.touchPanel = u.touchPanel;
            // This is the invisible, touch-catching Image made in BuildTouchLayer.
            refs.touchPanelImage = u.touchPanel.GetComponent<Image>();
            refs.animalCountUi = u.animalCount;
            refs.fishCountUi = u.fishCount;
            refs.createButton = u.createButton;
            refs.songCanvas = u.songCanvas;
            refs.songObject = u.song.gameObject;
            refs.song = u.song;
            refs.sunshineCanvas = u.sunshineCanvas;
            refs.interactionTextPool = u.interactionTextPool;
        }

        /// <summary>
        /// This runs after BuildUi (it reads refs.ui) and after the world half has filled the
        /// camera, tree and skill references it copies in.
        /// </summary>
        static partial void LinkUi(Refs refs)
        {
            UiParts u = refs.ui;
            UI_InGameUIManager m = u.uiManager;
            m.leanCameraMove = refs.leanCameraMove;
            m.leanCameraZoom = refs.leanCameraZoom;
            m.mainCamera = refs.camera;
            m.homeTree = refs.homeTree;
            m.goldFruitManager = refs.goldFruitManager;
            m.firstTutorialSprite = refs.firstTutorialSprite;
            m.tutorialDragPos0 = refs.tutorialDragPos0;

            u.touchPanel.mainCamera = refs.camera;
            u.touchPanel.leanCameraMove = refs.leanCameraMove;

            u.getReward.cameraTopLeft = refs.cameraTopLeft;
            u.getReward.cameraBottomRight = refs.cameraBottomRight;

            u.riverLock.aimTrans = refs.lockIconAim;
            u.riverLock.cameraTopLeft = refs.cameraTopLeft;
            u.riverLock.cameraBottomRight = refs.cameraBottomRight;

            u.song.skillManager = refs.skillManager;
        }

        /// <summary>The full-screen touch panel (taps and drags on the world) and the edit mode's remove
        /// button, in one holder: the tutorial lifts the touch panel out and puts it back at index 0.</summary>
        static void BuildTouchLayer(UiParts u)
        {
            GameObject holder = SceneKit.Ui("TouchAndRemove", u.root);
            // The touch panel is made first, so it is child 0 of the holder and draws under the
            // remove button.
            Image touch = UiImage("TouchPanel", holder.transform, 0, 0, 1242, 2208);
            touch.sprite = null;
            // Alpha 0 hides it, but the Image still takes raycasts, so taps and drags on the world
            // land here.
            touch.color = new Color(1f, 1f, 1f, 0f);
            touch.raycastTarget = true;
            u.touchPanel = touch.gameObject.AddComponent<UI_InGameTouchPanel>();
            u.touchPanel.uiManager = u.uiManager;

            Button remove = UiButton("RemoveButton", holder.transform, 0, 0, u.uiManager, "ClickRemoveObject");
            UiButton("Rotate", remove.transform, 120, 0, u.uiManager, "ClickRotateObject");   // child 0
            // The remove button is hidden until edit mode shows it.
            remove.gameObject.SetActive(false);

            u.uiManager.touchAndRemovePanel = holder.transform;
            u.uiManager.touchPanel = touch;
            u.uiManager.removeObjectButton = remove.transform;

            // the lock over the river until tree level 15; it follows the river's x inside the camera
            u.riverLock = UiImage("RiverLock", u.root, 0, 700, 120, 120).gameObject.AddComponent<UI_InGameLockIcon>();
            u.riverLock.isTop = true;
        }

        /// <summary>The top HUD (faded in and out as one by the manager): counters, live counts and the
        /// buttons for settings, book, achievements, time sale, object effects and capture.</summary>
        static void BuildTop(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            Transform top = SceneKit.Ui("Top", u.root).transform;
            m.topPanel = top;

            // Counters sit on holders without an Image: the fade switches Image objects off and on, and the
            // counters must keep running (their coroutines) while the HUD is hidden.
            Transform coin = SceneKit.Ui("Coin", top, -450, 1020).transform;
            // This coin icon is the one the reward fly-in sends hearts to (u.uiHeart).
            u.uiHeart = UiImage("Icon", coin, 0, 0, 80, 80).transform;
            coin.gameObject.AddComponent<UI_InGameUICoin>().coinText = UiText("Amount", coin, "0", 150, 0);

            Transform gem = SceneKit.Ui("Gem", top, -100, 1020).transform;
            // Gems from the reward fly-in land on this icon (u.uiGem).
            u.uiGem = UiImage("Icon", gem, 0, 0, 80, 80).transform;
            gem.gameObject.AddComponent<UI_InGameUIGem>().gemText = UiText("Amount", gem, "0", 120, 0);

            Transform perSecond = SceneKit.Ui("PerSecond", top, -450, 940).transform;
            UiImage("Icon", perSecond, 0, 0, 60, 60);
            perSecond.gameObject.AddComponent<UI_InGameUICoinPerSecond>().coinPerSecondText = UiText("Amount", perSecond, "0", 150, 0);

            Transform animals = SceneKit.Ui("Animals", top, 180, 1020).transform;
            UiImage("Icon", animals, 0, 0, 70, 70);
            u.animalCount = animals.gameObject.AddComponent<UI_InGameUILiveCount>();
            u.animalCount.liveType = LiveType.ANIMAL;
            u.animalCount.liveCountText = UiText("Count", animals, "", 110, 0);

            // the fish count is greyed and locked until the river opens (tree level 15)
            Transform fish = SceneKit.Ui("Fish", top, 400, 1020).transform;
            Image fishIcon = UiImage("Icon", fish, 0, 0, 70, 70);
            Text fishCountText = UiText("Count", fish, "", 110, 0);
            u.fishLock = UiImage("Lock", fish, 0, 0, 60, 60).gameObject;
            u.fishCount = fish.gameObject.AddComponent<UI_InGameUILiveCount>();
            u.fishCount.liveType = LiveType.FISH;
            u.fishCount.liveCountText = fishCountText;
            UI_UnlockRiverLevelPanel fishUnlock = fish.gameObject.AddComponent<UI_UnlockRiverLevelPanel>();
            // The count shows only once the river is open. Until then the lock on the counter and
            // the river lock icon over the world are shown instead, both switched by this one
            // component.
            fishUnlock.activeObject = new[] { fishCountText.gameObject };
            fishUnlock.inactiveObject = new[] { u.fishLock, u.riverLock.gameObject };
            fishUnlock.images = new[] { fishIcon };
            fishUnlock.texts = new Text[0];

            UiButton("Settings", top, 560, 1020, m, "ClickSettingPanel", true);
            Button book = UiButton("Book", top, 560, 880, m, "ClickBookPanel", true);
            u.bookNew = UiImage("New", book.transform, 50, 50, 40, 40).gameObject;
            u.bookNew.SetActive(false);
            Button achievements = UiButton("Achievements", top, 560, 740, m, "ClickAchievementPanel", true);
            u.achievementNew = UiImage("New", achievements.transform, 50, 50, 40, 40).gameObject;
            u.achievementNew.SetActive(false);

            Button timeSale = UiButton("TimeSale", top, 560, 600, m, "ClickAcitveTimeSalePanel");
            // The order is hours, minutes, seconds, in index 0 to 2.
            m.timeSaleText = new[]
            {
                UiText("Hours", timeSale.transform, "00", -60, -90),
                UiText("Minutes", timeSale.transform, "00", 0, -90),
                UiText("Seconds", timeSale.transform, "00", 60, -90),
            };
            m.timeSaleIcon = timeSale.gameObject;
            m.timeSacleImage = timeSale.GetComponent<Image>();
            // The time sale button starts hidden. It is also in noneEffectFade, so the HUD fade
            // never switches it on.
            timeSale.gameObject.SetActive(false);

            Button objectMode = UiButton("ObjectMode", top, -560, 860, m, "ClickObjectActiveMode");
            m.objectActiveModeImage = objectMode.GetComponent<Image>();
            m.objectActiveOnSprite = SceneKit.Art("ObjectModeOn");
            m.objectActiveOffSprite = SceneKit.Art("ObjectModeOff");

            UiButton("Capture", top, -560, 720, m, "ClickCaptureMode", true);

            // images the fade must not switch on: they are shown by their own code
            m.noneEffectFade = new[] { m.timeSaleIcon, u.bookNew, u.achievementNew, u.fishLock };
        }

        /// <summary>The bottom bar (slid in by the manager): the tab buttons, the create button and the edit
        /// mode button; the auto-create button beside it.</summary>
        static void BuildBottom(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            // The bar rests 400 below its place until the manager slides it in. For example, the
            // create button at local y -960 sits at -1360 on the canvas while hidden.
            Transform bottom = SceneKit.Ui("Bottom", u.root, 0, HiddenBelow).transform;
            m.bottomButtons = bottom;

            // the create button: presses show the pressed sprite (O_PressButton), a click creates an animal
            Button create = UiButton("Create", bottom, 0, -960, null, null);
            ((RectTransform)create.transform).sizeDelta = new Vector2(240, 240);
            UI_InGameCreateButton cb = create.gameObject.AddComponent<UI_InGameCreateButton>();
            SceneKit.OnClick(create, cb, "ClickCreateAnimal");
            cb.createButton = create;
            cb.buttonBackImage = create.GetComponent<Image>();
            cb.pressSprite = SceneKit.Art("CreatePressed");
            cb.inpressSprite = SceneKit.Art("Create");
            cb.createButtonText = UiText("Count", create.transform, "", 0, -80);
            cb.createGaugeBack = UiImage("Gauge", create.transform, 0, -120, 200, 20);
            cb.createGaugeFront = UiImage("Front", cb.createGaugeBack.transform, 0, 0, 200, 20);
            cb.partyBackImage = UiImage("PartyGauge", create.transform, 0, 0, 240, 240);
            cb.animalCountUi = u.animalCount;
            O_PressButton press = create.gameObject.AddComponent<O_PressButton>();
            press.pointerDown.AddPersistentListener(cb, "PressSpriteControl", true);
            // Up and exit both restore the normal sprite, so a press dragged off the button does
            // not stay pressed.
            press.pointerUp.AddPersistentListener(cb, "PressSpriteControl", false);
            press.pointerExit.AddPersistentListener(cb, "PressSpriteControl", false);
            u.createButton = cb;
            // The same component is handed out twice, to UiParts for refs.createButton and to the
            // manager.
            m.createButton = cb;

            // the auto-create toggle with its gauge (slides with the bar)
            Transform auto = SceneKit.Ui("Auto", u.root, 0, HiddenBelow).transform;
            m.autoButton = auto;
            Button autoToggle = UiButton("Toggle", auto, 190, -860, cb, "ClickAutoButton");
            cb.autoGaugeFront = UiImage("Gauge", autoToggle.transform, 0, -60, 120, 16);
            cb.autoGaugeText = UiText("Label", autoToggle.transform, "", 0, 0);

            // the bottom tabs; index = the panel they open (the tutorial opens 2, the shop, and 1, the tree)
            string[] tabNames = { "Upgrade", "Tree", "Shop", "Skill", "Gems" };
            // The tabs at -240 and 240 flank the 240-wide create button at x 0. It spans -120..120
            // and the 140-wide tabs start at ±170.
            float[] tabX = { -560, -400, -240, 240, 400 };
            u.tabButtons = new UI_InGameUIBottomTapButton[tabNames.Length];
            for (int i = 0; i < tabNames.Length; i++)
            {
                // a tab takes the click through P_TapButton.OnPointerClick; the Button only shows it is there
                Button tab = UiButton(tabNames[i], bottom, tabX[i], -1020, null, null);
                UI_InGameUIBottomTapButton tb = tab.gameObject.AddComponent<UI_InGameUIBottomTapButton>();
                // The tab index is its position in tabNames, so reordering the names changes which
                // panel each tab opens.
                tb.tapButtonIndex = i;
                tb.backImage = tab.GetComponent<Image>();
                tb.activeSprite = SceneKit.Art("TabActive");
                tb.inactiveSprite = SceneKit.Art("TabInactive");
                UI_InGameUISwapImageButtonPress icon = UiImage("Icon", tab.transform, 0, 10, 90, 90).gameObject.AddComponent<UI_InGameUISwapImageButtonPress>();
                icon.pressAmount = 10f;
                tb.pressDownObject = new[] { icon };
                u.tabButtons[i] = tb;
            }

            Button edit = UiButton("Edit", bottom, 560, -1020, m, "ClickEditMode", true);
            GameObject editNew = UiImage("New", edit.transform, 50, 50, 40, 40).gameObject;
            editNew.SetActive(false);
            // The edit button's "New" badge starts off and is handed to UI_ObjectNewControl.
            edit.gameObject.AddComponent<UI_ObjectNewControl>().newObject = editNew;
        }

        /// <summary>The skill icons (slide in from the left; the toggle opens and closes them).</summary>
        static void BuildSkills(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            // The skills rest 200 to the left and 400 below until the manager slides them to 0, 0.
            Transform skills = SceneKit.Ui("Skills", u.root, SkillsClosedX, HiddenBelow).transform;
            m.skillUsePanel = skills;
            Button toggle = UiButton("Toggle", skills, -560, -700, m, "ClickSkillOpenOrClose");
            m.skillCloseButtonArrow = UiImage("Arrow", toggle.transform, 0, 0, 60, 60).transform;
            m.skillCloseButtonArrow.localRotation = Quaternion.Euler(0, 0, 90);

            UI_InGameUISkillIconManager icons = skills.gameObject.AddComponent<UI_InGameUISkillIconManager>();
            icons.uiManager = m;
            m.skillIconManager = icons;

            string[] names = { "Sunshine", "Rain", "Song", "Recharge" };
            // The four-entry arrays follow names one to one. Only skills 0 and 1 get an effect
            // gauge, hence length 2 there and the i < 2 test.
            icons.skillIconButtonList = new Button[4];
            icons.skillIconCooltimeGaugeList = new Image[4];
            icons.skillIconEffectGaugeList = new Image[2];
            icons.skillCooltimeTextLeft = new Text[4];
            icons.skillCooltimeTextMiddle = new Text[4];
            icons.skillCooltimeTextRight = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                // The icons go up 130 apart: y = -570, -440, -310, -180 for i = 0..3. The index i
                // is passed with the click to say which skill is used.
                Button b = UiButton(names[i], skills, -560, -570 + 130 * i, icons, "ClickUseSkill", i);
                icons.skillIconButtonList[i] = b;
                // Each skill has its own localization key: the same base with the index appended.
                Text skillName = UiLocalized("Name", b.transform, "스킬이름" + i, 0, -70);
                icons.skillIconCooltimeGaugeList[i] = UiImage("Cooldown", b.transform, 0, 0, 140, 140);
                if (i < 2) icons.skillIconEffectGaugeList[i] = UiImage("Effect", b.transform, 0, 0, 140, 140);
                icons.skillCooltimeTextLeft[i] = UiText("Minutes", b.transform, "", -30, 0);
                icons.skillCooltimeTextMiddle[i] = UiText("Colon", b.transform, ":", 0, 0);
                icons.skillCooltimeTextRight[i] = UiText("Seconds", b.transform, "", 30, 0);
                // The cooldown time stays hidden until a cooldown shows it.
                icons.skillCooltimeTextLeft[i].gameObject.SetActive(false);
                icons.skillCooltimeTextMiddle[i].gameObject.SetActive(false);
                icons.skillCooltimeTextRight[i].gameObject.SetActive(false);
                // The gem cost is written once, from VarList.skill2RequireGem as it stands at
                // build time.
                if (i == 2) UiText("Cost", b.transform, VarList.skill2RequireGem.ToString(), 50, 50);
                if (i == 3)
                {
                    // Skill 3's localized name label is the same Text object the skill icon
                    // manager gets as skill3cooltimeText1.
                    icons.skill3cooltimeText1 = skillName;
                    icons.skill3cooltimeText2 = UiText("Ad", b.transform, "AD", 50, 50);
                }
            }
        }

        /// <summary>Capture mode: the share button and the way back, shown instead of the HUD.</summary>
        static void BuildCapture(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            // The capture buttons rest below the screen like the bar until the manager slides them
            // in.
            Transform capture = SceneKit.Ui("Capture", u.root, 0, HiddenBelow).transform;
            m.captureButtons = capture;
            UiButton("Share", capture, -150, -960, m, "ClickShare");
            // Capture (in the top HUD) calls the same method with true and Back calls it with
            // false, to enter and leave capture mode.
            UiButton("Back", capture, 150, -960, m, "ClickCaptureMode", false);
        }
    }
}
