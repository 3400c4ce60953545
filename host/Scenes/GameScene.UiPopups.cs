// Part of the start: the game scene's UI half, the popups under "UI/Popups": settings (with credits),
// book and book detail, achievements (quiz, achievements, daily), nest (mix), egg (hatch), egg info, time
// sale, gold apple, offline reward, rate and exit. Each is a backdrop Image the manager switches on and off,
// its window, and its content and buttons on the backdrop. The achievement and book popups are on at load
// (the manager switches them off one frame later, after their lists have registered their listeners).
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class GameScene
    {
        /// <summary>
        /// Builds every popup under one "Popups" holder and wires each to the manager in turn. The
        /// shared out variable w holds only the window of the most recent UiPopup call, so each
        /// popup's window goes into its manager field right after that call. The next UiPopup call
        /// overwrites w. The nest, egg and egg-info recipe parts are built in the middle but handed
        /// to the manager only at the very end.
        /// </summary>
        static void BuildPopups(UiParts u)
        {
            UI_InGameUIManager m = u.uiManager;
            Transform popups = SceneKit.Ui("Popups", u.root).transform;
            Transform w;

            // ---- achievements: quiz (the current quest), achievements, daily goals ----
            GameObject ach = UiPopup("Achievement", popups, true, out w);
            m.achievementPanel = ach;
            m.achievementPopUp = w;
            // The Close button sits at (520, 800), the spot tutorial fingers 0, 5 and 15 point at.
            // Moving it means moving those entries in BuildTutorial's table too.
            UiButton("Close", ach.transform, 520, 800, m, "ClickAchievementPanel", false);
            // Like the page tabs PageTabs builds, isOnlyType is true, so one of the three pages
            // shows at a time. The tab row sits at y 650, above the pages.
            P_TapParent achTabs = SceneKit.Ui<P_TapParent>("Tabs", ach.transform, 0, 650);
            achTabs.isOnlyType = true;
            // The four arrays run in parallel by index: 0 Quiz, 1 Achievements, 2 Daily. The quiz
            // panel goes on page 0, the normal list under page 1, the daily list under page 2, and
            // achNew takes badges 0, 1 and 2 in that same order, so reordering the names shifts
            // all of them.
            string[] achNames = { "Quiz", "Achievements", "Daily" };
            var achButtons = new P_TapButton[3];
            var achBadges = new GameObject[3];
            var achPages = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three tabs land at x -300, 0 and 300 (-300 + 300 * i). No target or handler
                // is given to UiButton, so the P_TapButton added next is what ties the tab to its
                // index.
                Button b = UiButton(achNames[i], achTabs.transform, -300 + 300 * i, 0, null, null);
                P_TapButton tb = b.gameObject.AddComponent<P_TapButton>();
                tb.tapParent = achTabs;
                tb.tapButtonIndex = i;
                achButtons[i] = tb;
                // Each tab's "New" badge sits at its top-right corner (50, 50) and starts hidden.
                achBadges[i] = UiImage("New", b.transform, 50, 50, 40, 40).gameObject;
                achBadges[i].SetActive(false);
                achPages[i] = SceneKit.Ui(achNames[i], ach.transform, 0, 0);
            }
            // Only the Daily tab gets a localized label, placed 70 below its button.
            UiLocalized("Label", achButtons[2].transform, "일일업적이름6", 0, -70);
            achTabs.tapButtons = achButtons;
            achTabs.tapPanels = achPages;

            // The quiz panel lives on page 0 itself rather than on a child, and gets 28
            // thumbnails.
            UI_QuizPanel quiz = achPages[0].AddComponent<UI_QuizPanel>();
            quiz.quizAimImageThumbnail = SceneKit.Art("Quiz", 28);
            // Fill runs before the next two lines, which read quiz.rewardButton and
            // quiz.clearImage. Nothing else in this method sets those fields.
            SceneKit.Fill(quiz);
            SceneKit.OnClick(quiz.rewardButton, quiz, "ClickReward");
            quiz.clearImage.SetActive(false);
            m.scrollViewQuiz = quiz;

            // Both lists are children named "List" on their own pages. They differ only in
            // isDayAchievement, the thumbnail table (39 normal, 7 daily) and the row prefab.
            UI_InGameAchievementPanelParent normal = SceneKit.Ui<UI_InGameAchievementPanelParent>("List", achPages[1].transform, 0, 0);
            normal.isDayAchievement = false;
            normal.achievementSumnail = SceneKit.Art("Achievement", 39);
            normal.elementPrefab = u.achievementRow;
            UI_InGameAchievementPanelParent day = SceneKit.Ui<UI_InGameAchievementPanelParent>("List", achPages[2].transform, 0, 0);
            day.isDayAchievement = true;
            day.achievementSumnail = SceneKit.Art("DayAchievement", 7);
            day.elementPrefab = u.dayAchievementRow;

            // the badges look at both lists, so it starts after they have made their rows
            UI_AchievementNewControl achNew = SceneKit.Ui<UI_AchievementNewControl>("NewControl", ach.transform);
            // The main badge comes from outside this popup (u.achievementNew), while the three tab
            // badges are the ones made in the loop above.
            achNew.mainAchievementNewImage = u.achievementNew;
            achNew.quizNewImage = achBadges[0];
            achNew.achievementNewImage = achBadges[1];
            achNew.dayAchievementNewImage = achBadges[2];
            achNew.achievement = normal;
            achNew.dayAchievement = day;

            // ---- book: one page per LiveType; a cell opens the detail popup ----
            GameObject book = UiPopup("Book", popups, true, out w);
            m.bookPanel = book;
            m.bookPopUp = w;
            UiButton("Close", book.transform, 520, 800, m, "ClickBookPanel", false);
            // The book's badge control sits on the backdrop itself, not on a child as achNew does.
            UI_BookNewControl bookNew = book.AddComponent<UI_BookNewControl>();
            P_TapParent bookTabs = SceneKit.Ui<P_TapParent>("Tabs", book.transform, 0, 650);
            bookTabs.isOnlyType = true;
            string[] bookNames = { "Animal", "Fish", "Special" };
            // This order (animal, fish, special) decides the page index, the badge index and which
            // tab gets the river lock. The book detail and the upgrade panel use the same order.
            LiveType[] liveTypes = { LiveType.ANIMAL, LiveType.FISH, LiveType.SPECIAL };
            var bookButtons = new P_TapButton[3];
            var bookPages = new GameObject[3];
            // newImageTypeOrder is the same array as liveTypes, so bookTypeNewImage[i] is the
            // badge of liveTypes[i]. Tab i's badge is filled in the loop below.
            bookNew.newImageTypeOrder = liveTypes;
            bookNew.bookTypeNewImage = new GameObject[3];
            bookNew.mainBookNewImage = u.bookNew;
            for (int i = 0; i < 3; i++)
            {
                Button b = UiButton(bookNames[i], bookTabs.transform, -300 + 300 * i, 0, null, null);
                P_TapButton tb = b.gameObject.AddComponent<P_TapButton>();
                tb.tapParent = bookTabs;
                tb.tapButtonIndex = i;
                bookButtons[i] = tb;
                bookNew.bookTypeNewImage[i] = UiImage("New", b.transform, 50, 50, 40, 40).gameObject;
                bookNew.bookTypeNewImage[i].SetActive(false);
                // Only the fish tab (index 1) gets a lock, at the top-left (-50, 50), away from
                // the New badge at (50, 50). Unlike PageTabs, the greyed picture is the button's
                // own Image, not an icon child. BuildManagerData turns riverLocks and riverIcons
                // into arrays, so these entries count only if this method runs before it.
                if (liveTypes[i] == LiveType.FISH)
                {
                    GameObject lockBadge = UiImage("Lock", b.transform, -50, 50, 40, 40).gameObject;
                    u.riverLocks.Add(lockBadge);
                    u.riverIcons.Add(b.GetComponent<Image>());
                }
                // the page holds only its cells (a cell finds its species by its sibling index)
                UI_InGameBookPanelParent page = SceneKit.Ui<UI_InGameBookPanelParent>(bookNames[i], book.transform, 0, -100);
                page.liveType = liveTypes[i];
                page.elementPrefab = u.bookCell;
                bookPages[i] = page.gameObject;
            }
            bookTabs.tapButtons = bookButtons;
            bookTabs.tapPanels = bookPages;

            // Passing false keeps the detail popup off at load. Only the achievement and book
            // popups pass true.
            GameObject detail = UiPopup("BookDetail", popups, false, out w);
            m.bookDetailPanel = detail;
            m.bookDetailPopUp = w;
            m.bookDetailPopUpTape = UiImage("Tape", detail.transform, 0, 650, 400, 80).transform;
            // The picture's y of 200 matches the value BuildManagerData fills into the animal and
            // fish position tables; the special table holds 230.
            m.bookDetailAnimalImage = UiImage("Picture", detail.transform, 0, 200, 400, 400);
            m.bookDetailDetailText = UiText("Level", detail.transform, "", 0, 500);
            m.bookDetailCoinText = UiText("Hearts", detail.transform, "", 0, -100);
            m.bookDetailDescriptionText = UiText("Description", detail.transform, "", 0, -250);
            // This Close button sits at (450, 600), where tutorial fingers 2 and 18 point.
            UiButton("Close", detail.transform, 450, 600, m, "ClickBookDetailPanel", false);

            // ---- nest: mix an egg from its ingredients ----
            GameObject nest = UiPopup("Nest", popups, false, out w);
            m.nestPanel = nest;
            m.nestPopUp = w;
            UI_InGameUINestElement nestEl = SceneKit.Ui<UI_InGameUINestElement>("Recipe", nest.transform);
            nestEl.nestElementNameText = UiText("Name", nestEl.transform, "", 0, 450);
            // All three arrays are sized 2, one slot per ingredient. Slot 0 is at x -200 and slot
            // 1 at x 200 (-200 + 400 * i).
            nestEl.nestElementPartsBackImage = new Image[2];
            nestEl.nestElementPartsImage = new Image[2];
            nestEl.nestElementCountText = new Text[2];
            for (int i = 0; i < 2; i++)
            {
                nestEl.nestElementPartsBackImage[i] = UiImage("Part" + i, nestEl.transform, -200 + 400 * i, 150, 240, 240);
                nestEl.nestElementPartsImage[i] = UiImage("Picture", nestEl.nestElementPartsBackImage[i].transform, 0, 0, 200, 200);
                nestEl.nestElementCountText[i] = UiText("Count", nestEl.nestElementPartsBackImage[i].transform, "", 0, -150);
            }
            // The Mix button carries two handlers: the recipe's ClickMix, set by UiButton, and the
            // manager's nest-panel close, added by OnClick. A press runs both.
            Button mix = UiButton("Mix", nest.transform, 0, -300, nestEl, "ClickMix");
            SceneKit.OnClick(mix, m, "ClickInactiveNestPanel");
            nestEl.nestElementButton = mix;
            nestEl.nestElementButtonBack = mix.GetComponent<Image>();
            // On the Mix button, the result picture is at y 30 and the price text at y -50.
            nestEl.nestElementButtonImage = UiImage("Result", mix.transform, 0, 30, 100, 100);
            nestEl.nestElementtButtonCoinText = UiText("Price", mix.transform, "", 0, -50);
            UiButton("Close", nest.transform, 450, 600, m, "ClickInactiveNestPanel");

            // ---- egg in a nest: hatch timer and the Hatch button ----
            GameObject egg = UiPopup("Egg", popups, false, out w);
            m.eggPanel = egg;
            m.eggPopUp = w;
            UI_InGameUIEggElement eggEl = SceneKit.Ui<UI_InGameUIEggElement>("Hatch", egg.transform);
            eggEl.eggElementNameText = UiText("Name", eggEl.transform, "", 0, 450);
            eggEl.eggElementNestImage = UiImage("Nest", eggEl.transform, 0, 150, 300, 200);
            eggEl.eggElementEggImage = UiImage("Egg", eggEl.transform, 0, 200, 160, 200);
            Image gaugeBack = UiImage("Gauge", eggEl.transform, 0, -50, 500, 40);
            eggEl.eggElementGaugeFront = UiImage("Front", gaugeBack.transform, 0, 0, 500, 40);
            eggEl.eggElementTimeText = UiText("Time", eggEl.transform, "", 0, -120);
            // Built the same way as Mix: the Hatch button runs the element's ClickHatch and also
            // the manager's egg-panel close.
            Button hatch = UiButton("HatchButton", egg.transform, 0, -300, eggEl, "ClickHatch");
            SceneKit.OnClick(hatch, m, "ClickInactiveEggPanel");
            eggEl.eggElementHatchButton = hatch.gameObject;
            // the speed-up offers carry their labels, but nothing in the game handles them: no button
            eggEl.eggElementAdsButton = UiImage("AdsSpeedUp", eggEl.transform, -250, -450, 200, 100).gameObject;
            eggEl.eggAdsReduceSec = UiText("Seconds", eggEl.eggElementAdsButton.transform, "", 0, 0);
            eggEl.eggElementGemButton = UiImage("GemSpeedUp", eggEl.transform, 250, -450, 200, 100).gameObject;
            eggEl.eggGemReduceSec = UiText("Seconds", eggEl.eggElementGemButton.transform, "", 0, 20);
            eggEl.eggGemRequireCount = UiText("Gems", eggEl.eggElementGemButton.transform, "", 0, -20);
            eggEl.eggElementAdsButton.SetActive(false);
            eggEl.eggElementGemButton.SetActive(false);
            UiButton("Close", egg.transform, 450, 600, m, "ClickInactiveEggPanel");

            // ---- an egg tapped on the field: what it needs ----
            GameObject eggInfo = UiPopup("EggInfo", popups, false, out w);
            m.eggClickPanel = eggInfo;
            m.eggClickPopUp = w;
            // The two tapes sit at x -300 and 300, y 600, above the window.
            m.eggClickTape1 = UiImage("Tape1", eggInfo.transform, -300, 600, 200, 60).transform;
            m.eggClickTape2 = UiImage("Tape2", eggInfo.transform, 300, 600, 200, 60).transform;
            // Unlike the nest recipe, this element gets only picture and count arrays. Its back
            // images are locals, used just as parents, and there is no button besides Close.
            UI_InGameUIEggClickElement eggInfoEl = SceneKit.Ui<UI_InGameUIEggClickElement>("Recipe", eggInfo.transform);
            eggInfoEl.nestElementNameText = UiText("Name", eggInfoEl.transform, "", 0, 450);
            eggInfoEl.nestElementPartsImage = new Image[2];
            eggInfoEl.nestElementCountText = new Text[2];
            for (int i = 0; i < 2; i++)
            {
                Image back = UiImage("Part" + i, eggInfoEl.transform, -200 + 400 * i, 150, 240, 240);
                eggInfoEl.nestElementPartsImage[i] = UiImage("Picture", back.transform, 0, 0, 200, 200);
                eggInfoEl.nestElementCountText[i] = UiText("Count", back.transform, "", 0, -150);
            }
            UiLocalized("Hint", eggInfo.transform, "둥지를이용하여부화", 0, -250);
            UiButton("Close", eggInfo.transform, 450, 600, m, "ClickInactiveEggClickPanel");

            // ---- time sale: the package on offer and its countdown ----
            GameObject sale = UiPopup("TimeSale", popups, false, out w);
            m.timeSalePanel = sale;
            m.timeSalePopUp = w;
            UI_InGameUITimeSaleElement saleEl = sale.AddComponent<UI_InGameUITimeSaleElement>();
            saleEl.uiManager = m;
            // Both packs are placed at the same spot, (0, 100). Only pack 0 is active at load
            // (SetActive(i == 0)), so at most one shows at a time unless something switches them.
            saleEl.timeSaleContent = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                saleEl.timeSaleContent[i] = UiImage("Pack" + i, sale.transform, 0, 100, 800, 700).gameObject;
                // The pack index i goes to the manager's ClickBuyPackage. The price label is fixed
                // here from VarList.inAppPackagePrice[i] with a "$ " prefix, so that array needs
                // entries 0 and 1.
                Button buy = UiButton("Buy", saleEl.timeSaleContent[i].transform, 0, -250, m, "ClickBuyPackage", i);
                UiLocalized("Label", buy.transform, "구입", 0, 0);
                UiText("Price", buy.transform, "$ " + VarList.inAppPackagePrice[i], 0, -50);
                saleEl.timeSaleContent[i].SetActive(i == 0);
            }
            // Index order is hours, minutes, seconds, at x -100, 0 and 100. Each starts as "00".
            saleEl.timeSaleTimeText = new[]
            {
                UiText("Hours", sale.transform, "00", -100, 500),
                UiText("Minutes", sale.transform, "00", 0, 500),
                UiText("Seconds", sale.transform, "00", 100, 500),
            };
            UiButton("Close", sale.transform, 450, 600, m, "ClickInactiveTimeSalePanel");

            // ---- gold apple: hearts for watching an ad ----
            GameObject apple = UiPopup("GoldApple", popups, false, out w);
            m.goldApplePanel = apple;
            m.goldApplePopUp = w;
            m.goldAppleCoinAmount = UiText("Amount", apple.transform, "", 0, 100);
            // ClickReward is shared by the free-gems button, this one and the offline Double
            // button. Each passes its own RewardType as an int.
            Button watch = UiButton("Watch", apple.transform, 0, -200, m, "ClickReward", (int)RewardType.GoldApple);
            UiLocalized("Label", watch.transform, "보상", 0, 0);
            UiButton("Close", apple.transform, 450, 600, m, "ClickInactiveGoldApplePanel");

            // ---- offline reward: take it, or twice as much for an ad ----
            GameObject offline = UiPopup("Offline", popups, false, out w);
            // This popup has no Close button. Its only buttons are Receive and Double.
            m.unconnectedRewardPanel = offline;
            m.unconnectedRewardPopUp = w;
            m.unconnectedRewardTextPanelAmountText = UiText("Amount", offline.transform, "", 0, 150);
            Image heartGauge = UiImage("Gauge", offline.transform, 0, 0, 500, 40);
            m.unconnectedRewardHeartGaugeFront = UiImage("Front", heartGauge.transform, 0, 0, 500, 40);
            Button receive = UiButton("Receive", offline.transform, -200, -250, m, "ClickUncnnectedRewardGeneralRecieve");
            UiLocalized("Label", receive.transform, "보상", 0, 0);
            Button twice = UiButton("Double", offline.transform, 200, -250, m, "ClickReward", (int)RewardType.Unconnected);
            // "x2" is plain text, not a localized key.
            UiText("Label", twice.transform, "x2", 0, 0);

            // ---- settings ----
            GameObject setting = UiPopup("Setting", popups, false, out w);
            m.settingPanel = setting;
            m.settingPopUp = w;
            UiButton("Close", setting.transform, 450, 600, m, "ClickSettingPanel", false);
            // The On and Off images are stacked at the same spot and are both active when built.
            // What shows is left to whoever sets them active.
            Button bgm = UiButton("Music", setting.transform, -200, 400, m, "SetBgm");
            m.bgmOnObject = UiImage("On", bgm.transform, 0, 0, 100, 100).gameObject;
            m.bgmOffObject = UiImage("Off", bgm.transform, 0, 0, 100, 100).gameObject;
            UiText("Icon", m.bgmOnObject.transform, "on", 0, 0);    // the icons' art as text, for `show`
            UiText("Icon", m.bgmOffObject.transform, "off", 0, 0);
            Button sfx = UiButton("Sound", setting.transform, 200, 400, m, "SetSfx");
            m.sfxOnObject = UiImage("On", sfx.transform, 0, 0, 100, 100).gameObject;
            m.sfxOffObject = UiImage("Off", sfx.transform, 0, 0, 100, 100).gameObject;
            UiText("Icon", m.sfxOnObject.transform, "on", 0, 0);
            UiText("Icon", m.sfxOffObject.transform, "off", 0, 0);
            // Each language button passes its LanguageType as an int. Its label is plain text in
            // that language rather than a localized key, so it reads the same whatever the current
            // language.
            m.languageKorean = UiButton("Korean", setting.transform, -200, 250, m, "ChangeLanguage", (int)LanguageType.KOREAN);
            UiText("Label", m.languageKorean.transform, "한국어", 0, 0);
            m.languageEnglish = UiButton("English", setting.transform, 200, 250, m, "ChangeLanguage", (int)LanguageType.ENGLISH);
            UiText("Label", m.languageEnglish.transform, "English", 0, 0);
            UiButton("Facebook", setting.transform, -300, 100, m, "ClickFacebook");
            UiButton("Youtube", setting.transform, -100, 100, m, "ClickYoutube");
            UiButton("Rate", setting.transform, 100, 100, m, "ClickRate");
            UiButton("Leaderboard", setting.transform, 300, 100, m, "ClickLeaderboard");
            UiButton("GameAchievements", setting.transform, -300, -50, m, "ClickAchievement");
            UiButton("NoAds", setting.transform, -100, -50, m, "ClickBuyNoAds");
            UiButton("Restore", setting.transform, 100, -50, m, "ClickRestore");
            UiButton("Credits", setting.transform, 300, -50, m, "ClickCredit");
            // Bottom row at y -250: DataClear, Restart and Quit at x -200, 0 and 200.
            UiButton("DataClear", setting.transform, -200, -250, m, "ClickDataClear");
            UiButton("Restart", setting.transform, 0, -250, m, "ClickRestart");
            UiButton("Quit", setting.transform, 200, -250, m, "ClickQuit");
            // The credits panel is a child of the settings backdrop and starts hidden. Both the
            // Credits button and the panel's own Close call the same ClickCredit.
            Image credits = UiImage("CreditsPanel", setting.transform, 0, 0, 900, 1200);
            UiButton("Close", credits.transform, 400, 550, m, "ClickCredit");
            credits.gameObject.SetActive(false);
            m.creditPanel = credits.gameObject;

            // ---- rate us (5th visit) ----
            GameObject rate = UiPopup("Rate", popups, false, out w);
            m.rateUsPanel = rate;
            m.rateUsPopUp = w;
            // Rate now runs ClickRate and also the rate-panel close, like Mix and Hatch. Later
            // runs only the close.
            Button rateNow = UiButton("Rate", rate.transform, -200, -200, m, "ClickRate");
            SceneKit.OnClick(rateNow, m, "ClickInactiveRatePanel");
            UiButton("Later", rate.transform, 200, -200, m, "ClickInactiveRatePanel");

            // ---- exit (the back key) ----
            GameObject exit = UiPopup("Exit", popups, false, out w);
            m.gameExitPanel = exit;
            m.gameExitPopUp = w;
            // Yes and No call the same ClickExit, differing only in the true or false they pass.
            UiButton("Yes", exit.transform, -200, -200, m, "ClickExit", true);
            UiButton("No", exit.transform, 200, -200, m, "ClickExit", false);

            // These three elements are stored on the manager only now, after every popup is built.
            // Nothing earlier in this method reads them from m.
            m.nestElement = nestEl;
            m.eggElement = eggEl;
            m.eggClickElement = eggInfoEl;
        }
    }
}
