/*
 * Drives the game through Play sessions and checks time-limited package offers, store purchases,
 * the settings popup, the back key, the rate popup, the SDK calls made at start, and the camera's
 * zoom and pan. Most tests build their player with Player, which writes tutorial completion, coins
 * and tree level through the data manager's own update calls and then restarts, so the scene loads
 * from that save. Results are read from the shared M_DataManager user record, from scene objects,
 * and from the text dump that Show returns. Most tests end by checking that the host counted no
 * exceptions. Every test reads the same singleton managers and static call logs, so the assembly
 * turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameHost;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Time-limited offers, purchases, settings, the back key, the rate popup, the SDKs at
    /// start and the camera, played through the scene the host builds.</summary>
    public class OffersSettingsCameraTests
    {
        /// <summary>
        /// Evaluated on each access rather than cached, so after a Restart it reads whatever record
        /// the data manager instance then holds.
        /// </summary>
        static M_DataManager.DBUser User { get { return M_DataManager.Instance.dbUser; } }

        /// <summary>A player past the tutorial (set through the game's own save calls), started again.</summary>
        static Play Player(long coins = 0, int treeLevel = 0)
        {
            // The first session runs for 3 seconds. The save changes below are written into it
            // before the restart.
            var play = new Play(3);
            // Marking the tutorial done means the restarted session opens on the normal field. A
            // bare new Play, as in the back-key tutorial test, stays in the tutorial.
            M_DataManager.Instance.OnUpdateIsCompleteTutorial();
            // The long is passed through its decimal text into the game's BigInteger. Only
            // positive amounts are written, so the default 0 leaves the save's own coin count.
            if (coins > 0) M_DataManager.Instance.OnUpdateNowCoin(new Keiwando.BigInteger.BigInteger(coins.ToString()));
            if (treeLevel > 0) M_DataManager.Instance.OnUpdateNowHomeTreeLevel(treeLevel);
            // Restarting on the same save folder makes the new scene load the values written
            // above. It then waits 4 seconds before returning.
            play.Restart(4);
            return play;
        }

        static void LevelUp(Play play)
        {
            // Opens the tree tab, presses the home tree's level-up button, then waits 6 seconds so
            // the level-up has finished before callers read nowHomeTreeLevel.
            play.Do("click UI/Bottom/Tree", "click UI/Panels/Tree/HomeTree/elementListButton", "wait 6");
        }

        /// <summary>
        /// long.Parse throws on a coin count above long.MaxValue. These tests stay far below that.
        /// </summary>
        static long Coins { get { return long.Parse(User.nowCoin.ToString()); } }

        /// <summary>
        /// Positive while t is still ahead of the game's unbiased clock and negative once it has
        /// passed. For example, an end 20 hours out gives about 72000.
        /// </summary>
        static double SecondsFromNow(DateTime t) { return (t - UnbiasedTime.Instance.Now()).TotalSeconds; }

        static string Line(string screen, string path)
        {
            return screen.Split('\n').FirstOrDefault(l => l.Contains(" " + path + ":") || l.EndsWith(" " + path) || l.Contains(" " + path + " ("));
        }

        /// <summary>Every purchase the store is asked for in <paramref name="body"/> is approved (test switch, set back after).</summary>
        static void Approving(Action body)
        {
            // Reset in finally so that a failing assert inside body cannot leave approval switched
            // on for later tests in the same process.
            UnityPurchasing.ApprovePurchasesForTests = true;
            try { body(); }
            finally { UnityPurchasing.ApprovePurchasesForTests = false; }
        }

        // ---- time-limited offers ----

        [Fact]
        public void TheTreeAtLevel5StartsPackage0sOfferWhoseIconCountsDownAndWhosePopupClosesWhenTimeIsUp()
        {
            // Tree level 4 plus enough coins for one level-up. Reaching level 5 is what starts
            // package 0's offer.
            using var play = Player(coins: 1_000_000, treeLevel: 4);
            Assert.DoesNotContain("UI/Top/TimeSale", play.Show());
            // Game.Run is called directly because Play.Do would fail the test on the non-empty
            // answer this refusal returns.
            Assert.StartsWith("not on screen", play.Game.Run("click UI/Top/TimeSale"));

            LevelUp(play);
            Assert.Equal(5, User.nowHomeTreeLevel);
            // State 1 means package 0 is on offer, as the state walk in the next test shows.
            Assert.Equal(1, User.nowPackageState);
            // 72000 seconds is 20 hours. The 20-second lower bound covers the time spent since the
            // end time was set, including the 6-second LevelUp wait.
            Assert.InRange(SecondsFromNow(User.package0FinishTime), 71980, 72000);
            string screen = play.Show();
            // With just under 20 hours left, the icon shows 19 hours and 59 minutes.
            Assert.Contains("UI/Top/TimeSale/Hours: \"19\"", screen);
            Assert.Contains("UI/Top/TimeSale/Minutes: \"59\"", screen);

            play.Do("click UI/Top/TimeSale", "wait 1");
            screen = play.Show("UI/Popups/TimeSale");
            Assert.Contains("UI/Popups/TimeSale/Pack0/Buy", screen);
            // Only the package whose offer is running gets a section in the popup.
            Assert.DoesNotContain("Pack1", screen);
            Assert.Contains("UI/Popups/TimeSale/Hours: \"19\"", screen);

            // the state and the end time are saved
            DateTime end = User.package0FinishTime;
            // The restart reloads from the save folder, so the same state and end time show both
            // were stored.
            play.Restart(4);
            Assert.Equal(1, User.nowPackageState);
            Assert.Equal(end, User.package0FinishTime);
            // The popup is open while 72100 seconds pass, which is past the 72000-second offer.
            // After resuming, the state moves to 2 and both the icon and the open popup are
            // removed.
            play.Do("click UI/Top/TimeSale", "wait 1", "pause", "wait 72100", "resume", "wait 3");
            Assert.Equal(2, User.nowPackageState);
            screen = play.Show();
            Assert.DoesNotContain("UI/Top/TimeSale", screen);
            Assert.DoesNotContain("UI/Popups/TimeSale", screen);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void OfferStatesMoveOnlyForwardAndEachOfferLastsItsTime()
        {
            using var play = Player();
            // The setters are called directly, so each state change below comes from one call and
            // not from play.
            O_GameFlow flow = O_GameFlow.Instance;
            flow.SetPack1FinishTime();                  // 0: package 1 waits for package 0's offer to end
            Assert.Equal(0, User.nowPackageState);
            flow.SetPack0FinishTime();
            Assert.Equal(1, User.nowPackageState);
            DateTime end0 = User.package0FinishTime;
            // The one-second window covers the moment between setting the end time and reading the
            // clock.
            Assert.InRange(SecondsFromNow(end0), VarList.package0SaleSeconds - 1, VarList.package0SaleSeconds);
            // Two seconds later, a second call must leave the running offer's end time untouched.
            play.Do("wait 2");
            flow.SetPack0FinishTime();                  // 1: running, not restarted
            flow.SetPack1FinishTime();
            Assert.Equal(1, User.nowPackageState);
            Assert.Equal(end0, User.package0FinishTime);

            // One second past the offer length, then 2 more seconds before reading the state.
            play.Do("pause", "wait " + (VarList.package0SaleSeconds + 1), "resume", "wait 2");
            Assert.Equal(2, User.nowPackageState);      // 2: package 0's offer ended
            flow.SetPack0FinishTime();
            Assert.Equal(2, User.nowPackageState);
            flow.SetPack1FinishTime();
            Assert.Equal(3, User.nowPackageState);      // 3: package 1 on offer
            // Package 1 gets its own length, checked the same way as package 0's.
            Assert.InRange(SecondsFromNow(User.package1FinishTime), VarList.package1SaleSeconds - 1, VarList.package1SaleSeconds);
            play.Do("wait 1.5");
            // The icon shows 19 hours 1.5 seconds into package 1's offer, so that offer's length
            // falls between 19 and 20 hours.
            Assert.Contains("UI/Top/TimeSale/Hours: \"19\"", play.Show());

            play.Do("pause", "wait " + (VarList.package1SaleSeconds + 1), "resume", "wait 2");
            Assert.Equal(4, User.nowPackageState);      // 4: every offer is over
            flow.SetPack0FinishTime();
            flow.SetPack1FinishTime();
            // Once the state is 4, neither setter changes it and the icon stays hidden.
            Assert.Equal(4, User.nowPackageState);
            Assert.DoesNotContain("UI/Top/TimeSale", play.Show());
        }

        [Fact]
        public void AtTreeLevel13Package1IsOfferedOnceThePackage0OfferHasEnded()
        {
            // Coins enough for one level-up from 12 to 13.
            using var play = Player(coins: 100_000_000, treeLevel: 12);
            // State 2 is saved as though package 0's offer has already ended. The level-up to 13
            // then moves it to 3.
            M_DataManager.Instance.OnUpdateNowPackageState(2);
            LevelUp(play);
            Assert.Equal(13, User.nowHomeTreeLevel);
            Assert.Equal(3, User.nowPackageState);
            play.Do("click UI/Top/TimeSale", "wait 1");
            string screen = play.Show("UI/Popups/TimeSale");
            Assert.Contains("UI/Popups/TimeSale/Pack1/Buy", screen);
            // Only Pack1 is listed while state is 3.
            Assert.DoesNotContain("Pack0", screen);
        }

        // ---- purchases ----

        [Fact]
        public void OnThisMachineAPurchaseIsRefusedTheCoverGoesAwayAndNothingIsGranted()
        {
            // Without the Approving switch, the store refuses every purchase request made here.
            using var play = Player();
            O_GameFlow.Instance.SetPack0FinishTime();
            int gems = User.nowGem;
            // Captured once. No restart follows, so this reference stays the live cover for the
            // whole test.
            GameObject cover = GameScene.Last.uiManager.loadingPanel;

            play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/Gem0/elementListButton");
            // Right after the click, the loading cover is up and the spinner shows in the dump.
            Assert.True(cover.activeSelf);
            Assert.Contains("UI/Loading/Spinner", play.Show());
            // While the cover is up, a field touch is refused with this answer instead of reaching
            // the field.
            Assert.StartsWith("a popup covers the field", play.Game.Run("touch 2 2"));
            // One second is enough for the refusal to take the cover down.
            play.Do("wait 1");
            Assert.False(cover.activeSelf);

            // the package on offer, then one that is not on offer (the gem tab lists all four)
            play.Do("click UI/Top/TimeSale", "click UI/Popups/TimeSale/Pack0/Buy", "wait 1");
            // Only package 0 is on offer, so the popup has no Pack1 button to press.
            Assert.StartsWith("not on screen", play.Game.Run("click UI/Popups/TimeSale/Pack1/Buy"));
            play.Do("click UI/Popups/TimeSale/Close", "click UI/Bottom/Gems", "click UI/Panels/Gems/Package1/Buy", "wait 1");
            play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/Package2/Buy", "wait 1", "click UI/Panels/Gems/Package3/Buy", "wait 1");

            Assert.False(cover.activeSelf);
            // After every refused product, gems, package state, golden count and the special and
            // egg lists are all as they were before.
            Assert.Equal(gems, User.nowGem);
            Assert.Equal(1, User.nowPackageState);
            Assert.Equal(0, User.goldenPackageBuyCount);
            Assert.Empty(O_GameFlow.Instance.activeSpecialList);
            Assert.Empty(O_GameFlow.Instance.activeEggList);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void AnApprovedPurchaseGrantsEachProductsContentsOnceAndBuyingAPackageEndsItsOffer()
        {
            using var play = Player();
            Approving(() =>
            {
                // Gem amounts for Gem0 to Gem4, in list order. Each click must add exactly its own
                // amount, once.
                int[] gemPacks = { 25, 75, 150, 750, 1250 };
                play.Do("click UI/Bottom/Gems");
                for (int i = 0; i < 5; i++)
                {
                    int before = User.nowGem;
                    play.Do("click UI/Panels/Gems/Gem" + i + "/elementListButton", "wait 2");
                    // Each pack is compared with the count read just before its click, so an
                    // earlier pack's gems do not affect the check.
                    Assert.Equal(before + gemPacks[i], User.nowGem);
                }
                Assert.False(GameScene.Last.uiManager.loadingPanel.activeSelf);

                // package 0 from its offer: 80 gems, 70000 hearts; the offer ends
                O_GameFlow.Instance.SetPack0FinishTime();
                int gems = User.nowGem; long coins = Coins;
                play.Do("click UI/Top/TimeSale", "click UI/Popups/TimeSale/Pack0/Buy", "wait 2");
                Assert.Equal(gems + 80, User.nowGem);
                // The range allows up to 999 hearts gained during the 2-second wait on top of the
                // package's 70000.
                Assert.InRange(Coins - coins, 70000, 70999);
                Assert.Equal(2, User.nowPackageState);
                // Buying ends the offer at once. The end time moves to within the last 3 seconds,
                // and the state skips straight to 2.
                Assert.InRange(SecondsFromNow(User.package0FinishTime), -3, 0);
                Assert.DoesNotContain("UI/Top/TimeSale", play.Show());

                // package 1 from its offer: special animal 1, 100 gems, 400000 hearts; the offer ends
                O_GameFlow.Instance.SetPack1FinishTime();
                gems = User.nowGem; coins = Coins;
                play.Do("click UI/Top/TimeSale", "click UI/Popups/TimeSale/Pack1/Buy", "wait 2");
                Assert.Equal(gems + 100, User.nowGem);
                Assert.InRange(Coins - coins, 400000, 400999);
                // Exactly one special animal is active, and its index is 1.
                Assert.Equal(new[] { 1 }, O_GameFlow.Instance.activeSpecialList.Select(l => l.liveIndex));
                Assert.Equal(4, User.nowPackageState);
                Assert.InRange(SecondsFromNow(User.package1FinishTime), -3, 0);
                Assert.DoesNotContain("UI/Top/TimeSale", play.Show());

                // package 2: five eggs 0..4, 30 gems, 100000 hearts
                gems = User.nowGem; coins = Coins;
                play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/Package2/Buy", "wait 2");
                Assert.Equal(gems + 30, User.nowGem);
                Assert.InRange(Coins - coins, 100000, 100999);
                // Sorted first, so the order the eggs were added in does not matter.
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, O_GameFlow.Instance.activeEggList.Select(l => l.liveIndex).OrderBy(i => i));

                // package 3: the golden objects 72..81 to place, 30 gems, 100000 hearts
                gems = User.nowGem; coins = Coins;
                // Snapshot of the owned counts of the ten objects 72 to 81, before the purchase.
                int[] owned = Enumerable.Range(72, 10).Select(i => User.nowObjectCount[i]).ToArray();
                play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/Package3/Buy", "wait 2");
                Assert.Equal(gems + 30, User.nowGem);
                Assert.InRange(Coins - coins, 100000, 100999);
                Assert.Equal(1, User.goldenPackageBuyCount);
                // Each of the ten counts rises by exactly one.
                Assert.Equal(owned.Select(n => n + 1), Enumerable.Range(72, 10).Select(i => User.nowObjectCount[i]));
                // Five more seconds with no gem change shows that the purchase was not granted a
                // second time.
                play.Do("wait 5");
                Assert.Equal(gems + 30, User.nowGem);
            });
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        // ---- settings ----

        [Fact]
        public void SettingsMuteTheSoundsSwitchTheLanguageShowCreditsOpenLinksShareAndQuit()
        {
            using var play = Player();
            var urls = new List<string>();
            Action<string> opened = urls.Add;
            // Collects every URL the app asks the platform to open. The handler is removed in
            // finally so later tests do not add to this list.
            Application.UrlOpened += opened;
            try
            {
                M_SoundManager sound = M_SoundManager.Instance;
                play.Do("click UI/Top/Settings", "wait 1");
                Assert.Contains("UI/Popups/Setting/Music/On/Icon: \"on\"", play.Show("UI/Popups/Setting"));
                play.Do("click UI/Popups/Setting/Music", "click UI/Popups/Setting/Sound");
                string screen = play.Show("UI/Popups/Setting");
                Assert.Contains("UI/Popups/Setting/Music/Off/Icon: \"off\"", screen);
                Assert.Contains("UI/Popups/Setting/Sound/Off/Icon: \"off\"", screen);
                // Muting both switches silences the music source and all three effect sources, and
                // both flags are saved on the user record.
                Assert.True(sound.BGM.mute && sound.click.mute && sound.gain.mute && sound.water.mute);
                Assert.True(User.isBGMMute && User.isSFXMute);

                // The button for the current language cannot be pressed.
                Assert.Contains("UI/Popups/Setting/English (cannot be pressed)", play.Show("UI/Popups/Setting"));
                Assert.Contains("UI/Skills/Sunshine/Name: \"Sunshine\"", play.Show());
                play.Do("click UI/Popups/Setting/Korean", "wait 1");
                Assert.Contains("UI/Popups/Setting/Korean (cannot be pressed)", play.Show("UI/Popups/Setting"));
                // The skill label switches to Korean within a second, without a restart.
                Assert.Contains("UI/Skills/Sunshine/Name: \"햇살\"", play.Show());
                Assert.Equal(LanguageType.KOREAN, User.nowLanguage);

                play.Do("click UI/Popups/Setting/Credits");
                Assert.Contains("UI/Popups/Setting/CreditsPanel/Close", play.Show("UI/Popups/Setting"));
                play.Do("click UI/Popups/Setting/CreditsPanel/Close");
                Assert.DoesNotContain("CreditsPanel", play.Show("UI/Popups/Setting"));

                play.Do("click UI/Popups/Setting/Facebook", "click UI/Popups/Setting/Youtube", "click UI/Popups/Setting/Rate");
                Assert.Equal(3, urls.Count);
                // Of the three links opened, the rate button's link is a store page.
                Assert.StartsWith("market://details?id=", urls[2]);

                play.Do("click UI/Popups/Setting/Close", "click UI/Top/Capture", "wait 1");
                // UniShare.Asked is static and grows across tests, so the count is compared with
                // its value just before Share.
                int shared = UniShare.Asked.Count;
                play.Do("click UI/Capture/Share", "wait 2");
                Assert.Equal(shared + 1, UniShare.Asked.Count);
                play.Do("click UI/Capture/Back", "wait 1");

                play.Restart(4);                       // the saved settings are used at the next start
                Assert.True(M_SoundManager.Instance.BGM.mute && M_SoundManager.Instance.click.mute);
                // After a restart with music muted, the music source is not playing either.
                Assert.False(M_SoundManager.Instance.BGM.isPlaying);
                play.Do("click UI/Top/Settings", "click UI/Popups/Setting/Quit");
                // Quit ends the session; Dispose later calls Quit again only through the null-safe
                // path.
                Assert.True(play.Game.Ended);
            }
            finally { Application.UrlOpened -= opened; }
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheLanguageChoiceSurvivesARestartAndANewStart()
        {
            using var play = Player();
            // The game's own Restart button, waited on for 3 seconds, keeps the new language.
            play.Do("click UI/Top/Settings", "click UI/Popups/Setting/Korean", "click UI/Popups/Setting/Restart", "wait 3");
            Assert.Contains("UI/Skills/Sunshine/Name: \"햇살\"", play.Show());
            play.Restart(4);
            Assert.Equal(LanguageType.KOREAN, User.nowLanguage);
            Assert.Contains("UI/Skills/Sunshine/Name: \"햇살\"", play.Show());
            // Switching back to English and restarting shows the change is saved both ways.
            play.Do("click UI/Top/Settings", "click UI/Popups/Setting/English");
            play.Restart(4);
            Assert.Contains("UI/Skills/Sunshine/Name: \"Sunshine\"", play.Show());
        }

        [Fact]
        public void RestartBuildsTheSceneAgainAndTheManagersKeepWorking()
        {
            using var play = Player();
            for (int i = 0; i < 2; i++)
            {
                // The old UI manager is kept so the next assert can show that Restart loaded a new
                // scene instance and did not reuse the old one.
                UI_InGameUIManager old = GameScene.Last.uiManager;
                play.Do("click UI/Top/Settings", "click UI/Popups/Setting/Restart", "wait 3");
                Assert.NotSame(old, GameScene.Last.uiManager);
                // Build index 2 is where the game runs, the same index checked after a fresh
                // start.
                Assert.Equal(2, EngineHost.ActiveSceneIndex);
            }
            // sounds, language, an ad reward and a purchase's cover still work on the new scene
            play.Do("click UI/Top/Settings", "click UI/Popups/Setting/Music", "click UI/Popups/Setting/Korean", "click UI/Popups/Setting/Close");
            Assert.True(M_SoundManager.Instance.BGM.mute);
            Assert.Contains("UI/Skills/Sunshine/Name: \"햇살\"", play.Show());
            int gems = User.nowGem;
            play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/FreeGems", "wait 2");
            // The free-gem button grants its reward here without any purchase approval.
            Assert.Equal(gems + VarList.afterAdsRewardGem, User.nowGem);
            play.Do("click UI/Bottom/Gems", "click UI/Panels/Gems/Gem1/elementListButton");
            Assert.True(GameScene.Last.uiManager.loadingPanel.activeSelf);
            play.Do("wait 1");
            Assert.False(GameScene.Last.uiManager.loadingPanel.activeSelf);
            // Gem1 is not approved, so the cover comes and goes and the gem count keeps only the
            // ad reward.
            Assert.Equal(gems + VarList.afterAdsRewardGem, User.nowGem);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void DataClearMakesTheNextStartANewGame()
        {
            using var play = Player();
            // Gems are set to 42 first, so the 0 after the restart shows the save was cleared and
            // not simply left unchanged.
            M_DataManager.Instance.OnUpdateNowGem(42);
            play.Do("click UI/Top/Settings", "click UI/Popups/Setting/DataClear", "click UI/Popups/Setting/Close");
            // 20 seconds gives the new game time to show the tutorial's first finger.
            play.Restart(20);
            Assert.False(User.isCompleteTutorial);
            Assert.Equal(0, User.nowGem);
            Assert.Contains("UI/Tutorial/Panel/Finger0", play.Show());
        }

        // ---- the back key ----

        [Fact]
        public void TheBackKeyOpensTheExitPopupNoClosesItTheNextBackOpensItAgainAndYesQuits()
        {
            using var play = Player();
            play.Do("back", "wait 1");
            Assert.Contains("UI/Popups/Exit/No", play.Show());
            play.Do("click UI/Popups/Exit/No", "wait 1");
            Assert.DoesNotContain("UI/Popups/Exit", play.Show());
            play.Do("back", "wait 1");
            Assert.Contains("UI/Popups/Exit/Yes", play.Show());
            // Back while the exit popup is open closes it, as No does.
            play.Do("back", "wait 1");
            Assert.DoesNotContain("UI/Popups/Exit", play.Show());
            play.Do("back", "wait 1", "click UI/Popups/Exit/Yes");
            Assert.True(play.Game.Ended);
        }

        [Fact]
        public void TheBackKeyDoesNothingDuringTheTutorial()
        {
            // A bare Play, without Player, leaves the tutorial running.
            using var play = new Play(20);
            play.Do("back", "wait 1");
            Assert.DoesNotContain("UI/Popups/Exit", play.Show());
        }

        // ---- the rate popup ----

        [Theory]
        [InlineData("Rate", 1)]
        [InlineData("Later", 0)]
        public void TheRatePopupOpensOnTheFifthStartAndItsButtonsOpenTheStoreOrCloseIt(string button, int urlsOpened)
        {
            // Player has started the game twice, yet the count is 1.
            using var play = Player();                 // the first start after the tutorial
            Assert.Equal(1, User.visitCount);
            Assert.DoesNotContain("UI/Popups/Rate", play.Show());
            // Three increments raise the count to 4, and the restart's own count brings it to 5.
            for (int i = 0; i < 3; i++) M_DataManager.Instance.OnUpdateVisitCount();
            play.Restart(4);
            Assert.Equal(5, User.visitCount);
            Assert.Contains("UI/Popups/Rate/Later", play.Show());

            var urls = new List<string>();
            Action<string> opened = urls.Add;
            Application.UrlOpened += opened;
            try { play.Do("click UI/Popups/Rate/" + button, "wait 1"); }
            finally { Application.UrlOpened -= opened; }
            Assert.Equal(urlsOpened, urls.Count);
            // For Later, no URLs are collected and this check passes with nothing in the list.
            Assert.All(urls, u => Assert.StartsWith("market://details?id=", u));
            Assert.DoesNotContain("UI/Popups/Rate", play.Show());

            play.Restart(4);                           // the 6th start: no popup
            Assert.DoesNotContain("UI/Popups/Rate", play.Show());
        }

        // ---- the SDKs at start ----

        [Fact]
        public void AtStartTheAdsPrivacyPromotionSignInAndFacebookAreAskedAndTheGameGoesOn()
        {
            // The SDK call logs are static and shared, so each is read before the session. Skip
            // then compares only the calls this start made.
            int ads = IronSource.Asked.Count, promo = Percent.CrossPromotion.Asked.Count, fb = Facebook.Unity.FB.Asked.Count;
            // A new save with no Player setup: this is the game's very first start.
            using var play = new Play(5);
            Assert.Contains(IronSource.Asked.Skip(ads), a => a.StartsWith("init"));
            // Exactly these two promotion calls, in this order.
            Assert.Equal(new[] { "addShowAdsToQueue", "showPrivacyWindow True" }, Percent.CrossPromotion.Asked.Skip(promo));
            Assert.Equal(new[] { "Init", "ActivateApp" }, Facebook.Unity.FB.Asked.Skip(fb));
            Assert.Equal(2, EngineHost.ActiveSceneIndex);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        // ---- the camera ----

        [Fact]
        public void DoubleTapZoomsInOnThePointDragPansInsideTheRangeAndPinchZoomsBetweenItsLimits()
        {
            using var play = Player();
            Camera cam = Camera.main;
            LeanCameraZoom zoom = cam.GetComponent<LeanCameraZoom>();
            // The size of the whole view depends on the saved tree level.
            float whole = VarList.GetCameraSize(User.nowHomeTreeLevel);
            Assert.Equal(whole, cam.orthographicSize);

            play.Do("drag 3 3 -3 -3");                 // the whole view: nothing to pan
            // Only x and y are measured; the camera's z is ignored.
            Assert.Equal(0f, ((Vector2)cam.transform.position).magnitude, 3);

            // Two taps on the same point zoom in to ZoomMin and centre the camera on that point.
            play.Do("touch 2 3", "touch 2 3", "wait 1");
            Assert.Equal(zoom.ZoomMin, cam.orthographicSize);
            Assert.Equal(2f, cam.transform.position.x, 3);
            Assert.Equal(3f, cam.transform.position.y, 3);
            // The dump reports size 7.0, so ZoomMin is 7 in this scene.
            Assert.Contains("view: camera at (2.0, 3.0), size 7.0", play.Show());

            play.Do("drag 0 0 -30 -30");               // pans, the view kept inside the range
            Vector3 topLeft = O_GameFlow.Instance.groundTopLeft.position, bottomRight = O_GameFlow.Instance.groundBottomRight.position;
            float halfW = cam.orthographicSize * cam.aspect;
            Assert.Equal(bottomRight.x - halfW, cam.transform.position.x, 3);
            // The drag is far larger than the room left, so the view stops against the ground's
            // right and top edges: x is bottomRight.x minus size times aspect, and y is topLeft.y
            // minus size.
            Assert.Equal(topLeft.y - cam.orthographicSize, cam.transform.position.y, 3);

            play.Do("touch 0 0", "touch 0 0", "wait 1");   // the second double tap: back to the whole view
            Assert.Equal(whole, cam.orthographicSize);
            Assert.Equal(0f, ((Vector2)cam.transform.position).magnitude, 3);

            play.Do("pinch 0 0 2 3", "wait 0.2");         // spread: zooms in by the fingers' ratio
            // The spread leaves the size at whole times 2/3, checked to two decimal places.
            Assert.Equal(whole * 2 / 3, cam.orthographicSize, 2);
            play.Do("pinch 0 0 1 8", "wait 0.2");         // not past ZoomMin
            Assert.Equal(zoom.ZoomMin, cam.orthographicSize);
            play.Do("pinch 0 0 8 1", "wait 0.2");         // not past the whole view
            Assert.Equal(whole, cam.orthographicSize);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ALevelUpZoomsTheCameraOutToTheTreeLevelsSizeAndWidensThePanRange()
        {
            // Coins enough to level from 3 to 4. The double tap first zooms in, so the level-up
            // has a zoom to undo.
            using var play = Player(coins: 1_000_000, treeLevel: 3);
            play.Do("touch 4 4", "touch 4 4", "wait 1");
            LevelUp(play);
            Camera cam = Camera.main;
            float size = VarList.GetCameraSize(4);
            Assert.Equal(size, cam.orthographicSize);
            // The level-up resets the camera to the centre at the new level's whole-view size.
            Assert.Equal(0f, ((Vector2)cam.transform.position).magnitude, 3);
            Assert.Equal(size, O_GameFlow.Instance.groundTopLeft.position.y, 3);
            // The ground bounds sit at plus and minus the new size, so the vertical pan range
            // matches the new view.
            Assert.Equal(-size, O_GameFlow.Instance.groundBottomRight.position.y, 3);
            // Pinch zoom-out is capped at the new whole-view size.
            Assert.Equal(size, cam.GetComponent<LeanCameraZoom>().ZoomMax);
        }
    }
}
