/*
 * Checks quest, achievement and daily-goal claims, the book, species upgrades, the home tree's
 * level-up and stat rows, and the bottom tabs. Most tests start from Played, which plays the
 * scripted tutorial on a fresh save. Hearts and gems are given by posting the game's own UI gain
 * events. Results are read from the data manager's user record and from scene objects found by
 * path, through their Text, Button or Image components. Private fields with no other outlet are
 * read by reflection. Refused is the opposite of Play.Do: it passes only when the host answers a
 * command with text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameHost;
using NorvelixLibrary.EnumList;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Quests, achievements, daily goals, the book, species upgrades, the home tree and its
    /// stat rows, bottom tabs; each from a player who has finished the tutorial (tree level 2, quest 2 done).</summary>
    public class ProgressTests
    {

        static Play Played()
        {
            var play = NewPlayer();
            play.PlayTutorial();
            return play;
        }

        /// <summary>
        /// A zero wait, so a caller can set the clock before any time runs. PlayTutorial begins
        /// with its own 16-second wait.
        /// </summary>
        static Play NewPlayer() { return new Play(0); }

        static M_DataManager.DBUser User { get { return M_DataManager.Instance.dbUser; } }
        /// <summary>
        /// False both when the path is not found and when the object is inactive in the hierarchy.
        /// </summary>
        static bool On(string path) { return EngineHost.Find(path)?.activeInHierarchy == true; }
        static Button ButtonAt(string path) { return EngineHost.Find(path).GetComponent<Button>(); }
        static string TextAt(string path) { return EngineHost.Find(path).GetComponent<Text>().text; }
        /// <summary>
        /// Sent with a null sender and the amount as the parameter.
        /// </summary>
        static void GiveHearts(float hearts) { M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, null, hearts); }
        static void GiveGems(int gems) { M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, null, gems); }
        /// <summary>
        /// Every animal of the given species currently on the field.
        /// </summary>
        static P_Live[] Animals(int index) { return O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL].Where(l => l.liveIndex == index).ToArray(); }
        static void Refused(Play play, string line) { Assert.NotEqual("", play.Game.Run(line)); }

        const string Quiz = "UI/Popups/Achievement/Quiz/";
        /// <summary>
        /// Cloned rows are picked by a [n] suffix after this path.
        /// </summary>
        const string Rows = "UI/Popups/Achievement/Achievements/List/AchievementRow(Clone)";
        const string DayRows = "UI/Popups/Achievement/Daily/List/DayAchievementRow(Clone)";
        const string Tree = "UI/Panels/Tree/";

        [Fact]
        public void AQuestIsClaimedWithAWhiteFlashAndTheNextQuestIsShownUndone()
        {
            using Play play = Played();
            play.Do("click UI/Top/Achievements", "wait 1");
            Assert.True(On("UI/Popups/Achievement/Tabs/Quiz/New"));
            play.Do("click " + Quiz + "rewardButton", "wait 1");
            // Quest progress moves from 2 to 3, and the new quest starts incomplete.
            Assert.Equal(3, User.nowQuizProgress);
            Assert.False(User.isNowQuizComplete);
            // The player holds 5 gems after this claim.
            Assert.Equal(5, User.nowGem);
            Image white = GameScene.Last.uiManager.whiteCover.GetComponent<Image>();
            // A flash that is partway through its fade: active, with alpha strictly between 0 and
            // 1.
            Assert.True(white.gameObject.activeSelf && white.color.a > 0f && white.color.a < 1f);
            Assert.Equal("Frog and Flower", TextAt(Quiz + "quizTitleText"));
            Assert.False(On("UI/Popups/Achievement/Tabs/Quiz/New"));
            // The new quest is not complete, so its reward button refuses the click.
            Refused(play, "click " + Quiz + "rewardButton");
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void AchievementRowsFillByPlayAndAFullRowClimbsToFiveStars()
        {
            using Play play = Played();
            // One Create press before the popup opens, for the creation count shown in row 0.
            play.Do("click UI/Bottom/Create", "wait 1", "click UI/Top/Achievements", "wait 1", "click UI/Popups/Achievement/Tabs/Achievements", "wait 1");
            // Row 0 shows progress 3 against a target of 1.
            Assert.Equal("3/1", TextAt(Rows + "[0]/Gauge/elementListGaugeText"));
            Assert.True(On("UI/Popups/Achievement/Tabs/Achievements/New"));
            // Row 35 has nothing to claim yet.
            Refused(play, "click " + Rows + "[35]/elementListButton");

            string hearts = User.nowCoin.ToString();
            play.Do("click " + Rows + "[0]/elementListButton", "wait 0.5");
            Assert.Equal(1, User.nowAchievementProgress[0].nowLevel);
            // The extra progress carries over: 3 minus the target of 1 leaves 2 at level 1.
            Assert.Equal(2, User.nowAchievementProgress[0].nowProgressValue);
            Assert.True(long.Parse(User.nowCoin.ToString()) >= long.Parse(hearts) + 10);
            Assert.Equal("Make 5 caterpillar", TextAt(Rows + "[0]/elementListDescriptionText"));

            // the frog row, full for every level: four claims more make five red stars and close it
            M_EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_ACHIEVEMENT, null, new KeyValuePair<int, int>(1, 85));
            for (int i = 0; i < 5; i++) play.Do("click " + Rows + "[1]/elementListButton", "wait 0.5");
            var row = EngineHost.Find(Rows + "[1]").GetComponent<UI_InGameAchievementPanelElement>();
            Assert.Equal(5, User.nowAchievementProgress[1].nowLevel);
            // All of the row's stars turn red.
            Assert.All(row.elementListStarList, s => Assert.Equal(Color.red, s.color));
            Assert.Equal("Done", TextAt(Rows + "[1]/elementListDescriptionText"));
            // The gauge is hidden once the row is done, and the button refuses further claims.
            Assert.False(On(Rows + "[1]/Gauge"));
            Refused(play, "click " + Rows + "[1]/elementListButton");
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void AStartDoesNotCountTheSavedAnimalsAndObjectsAsMadeOrPlacedAgain()
        {
            using Play play = Played();
            int frogs = User.nowAchievementProgress[1].nowProgressValue;
            // Rows 1 and 37 and daily row 3, read before the restart and compared after it.
            int placed = User.nowAchievementProgress[37].nowProgressValue;
            int dayPlaced = User.nowDayAchievementProgress[3].nowProgressValue;
            play.Restart();
            Assert.Equal(frogs, User.nowAchievementProgress[1].nowProgressValue);
            Assert.Equal(placed, User.nowAchievementProgress[37].nowProgressValue);
            Assert.Equal(dayPlaced, User.nowDayAchievementProgress[3].nowProgressValue);
        }

        [Fact]
        public void DailyGoalsAreClaimedIntoGoalSixAndResetOnANewDateWithTheTreeLevelOfThatDay()
        {
            using Play play = NewPlayer();
            // The clock is set to noon today before the tutorial, so the later 86400-second wait
            // lands at noon on the next date.
            EngineHost.SetClock(DateTime.Today.AddHours(12));
            play.PlayTutorial();
            play.Do("click UI/Top/Achievements", "wait 1", "click UI/Popups/Achievement/Tabs/Daily", "wait 1");
            // Daily goal 1 has nothing to claim.
            Refused(play, "click " + DayRows + "[1]/elementListButton");
            string hearts = User.nowCoin.ToString();
            play.Do("click " + DayRows + "[2]/elementListButton", "wait 0.5");
            Assert.True(long.Parse(User.nowCoin.ToString()) >= long.Parse(hearts) + 100);
            // Claiming goal 2 counts one toward goal 6.
            Assert.Equal(1, User.nowDayAchievementProgress[6].nowProgressValue);
            Assert.Equal("Done", TextAt(DayRows + "[2]/elementListDescriptionText"));

            // the same day goes on after a while away
            play.Do("click UI/Popups/Achievement/Close", "pause", "wait 50", "resume", "wait 1");
            Assert.Equal(1, User.nowDayAchievementProgress[2].nowLevel);
            Assert.Equal(1, User.nowDayAchievementProgress[6].nowProgressValue);

            // the tree grows to 3, then a new date: every goal is open again, hearts x (3 - 1)^2
            GiveHearts(1000);
            play.Do("click UI/Bottom/Tree", "wait 1", "click " + Tree + "HomeTree/elementListButton", "wait 8");
            // A full day away brings up the offline popup, which must be dismissed before the
            // achievement popup opens.
            play.Do("pause", "wait 86400", "resume", "wait 2", "click UI/Popups/Offline/Receive", "wait 1",
                "click UI/Top/Achievements", "wait 1", "click UI/Popups/Achievement/Tabs/Daily", "wait 1");
            Assert.Equal(3, User.homeTreeLevelUsingDayAchievement);
            Assert.Equal(0, User.nowDayAchievementProgress[2].nowLevel + User.nowDayAchievementProgress[2].nowProgressValue);
            Assert.Equal(0, User.nowDayAchievementProgress[6].nowProgressValue);
            // 100 times (3 - 1)^2 gives 400. At tree level 2 the same goal paid at least 100,
            // which is 100 times (2 - 1)^2.
            Assert.Equal("400", TextAt(DayRows + "[2]/elementListButtonRewardText"));
            Assert.Equal("0/1", TextAt(DayRows + "[2]/Gauge/elementListGaugeText"));
            Assert.True(On(DayRows + "[2]/Gauge"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheBookShowsDiscoveredSpeciesBrightAndACellOpensItsPageAndClearsItsNewMark()
        {
            using Play play = Played();
            Assert.True(On("UI/Top/Book/New"));
            play.Do("click UI/Top/Book", "wait 1");
            const string Cells = "UI/Popups/Book/Animal/Cell(Clone)";
            Assert.True(ButtonAt(Cells + "[0]/bookElementButton").interactable);
            Assert.True(ButtonAt(Cells + "[1]/bookElementButton").interactable);
            Assert.True(On(Cells + "[1]/New"));
            Refused(play, "click " + Cells + "[2]/bookElementButton");
            // An undiscovered cell has a refused button and an image tinted black at 0.3 alpha.
            Assert.Equal(new Color(0, 0, 0, 0.3f), EngineHost.Find(Cells + "[2]/bookAnimalImage").GetComponent<Image>().color);

            play.Do("click " + Cells + "[1]/bookElementButton", "wait 1");
            Assert.Equal("Lv. 1 Frog", TextAt("UI/Popups/BookDetail/Level"));
            Assert.Equal("2 /5", TextAt("UI/Popups/BookDetail/Hearts"));
            Assert.Equal("A frog.", TextAt("UI/Popups/BookDetail/Description"));
            Assert.False(On(Cells + "[1]/New"));
            Assert.False(User.isShouldShowNewLive[LiveType.ANIMAL][1]);
            // Opening the page clears the cell's mark, the saved flag and the top Book badge
            // together.
            Assert.False(On("UI/Top/Book/New"));

            play.Do("click UI/Popups/BookDetail/Close", "wait 1", "click UI/Popups/Book/Tabs/Fish", "wait 1");
            // The first fish is not yet discovered.
            Refused(play, "click UI/Popups/Book/Fish/Cell(Clone)[0]/bookElementButton");
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void UpgradingASpeciesPaysSavesTheLevelAndRaisesItsDrops()
        {
            using Play play = Played();
            P_Live frog = Animals(1)[0];
            // gainCoinAmount is private, so it is read by reflection from one live frog, before
            // and after the upgrade.
            FieldInfo drop = typeof(P_Live).GetField("gainCoinAmount", BindingFlags.Instance | BindingFlags.NonPublic);
            float before = (float)drop.GetValue(frog);
            const string Row = "UI/Panels/Upgrade/Animal/UpgradeRow(Clone)[1]/";
            play.Do("click UI/Bottom/Upgrade", "wait 1");
            Assert.Equal("20", TextAt(Row + "elementListButtonCoinText"));
            // Only discovered species have rows, so row 2 is absent.
            Assert.False(On("UI/Panels/Upgrade/Animal/UpgradeRow(Clone)[2]"));
            string hearts = User.nowCoin.ToString();
            play.Do("click " + Row + "elementListButton", "wait 0.2");
            Assert.Equal(2, User.nowLiveLevel[LiveType.ANIMAL][1]);
            Assert.Equal("Lv. 2 Frog", TextAt(Row + "elementListLevelText"));
            // Hearts fall by the 20 price. The +10 leaves room for hearts earned during the
            // 0.2-second wait.
            Assert.True(long.Parse(User.nowCoin.ToString()) <= long.Parse(hearts) - 20 + 10);
            Assert.True((float)drop.GetValue(frog) > before);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ASpecialAnimalIsUpgradedWithGemsOnlyWhileTheyCoverThePrice()
        {
            using Play play = Played();
            M_DataManager.Instance.OnUpdateNowLiveLevel(LiveType.SPECIAL, 0, 1);
            // The special animal's level is written and the game restarted, so its row loads with
            // it.
            play.Restart();
            GiveGems(22);
            const string Row = "UI/Panels/Upgrade/Special/UpgradeRow(Clone)[0]/";
            play.Do("click UI/Bottom/Upgrade", "wait 1", "click UI/Panels/Upgrade/Tabs/Special", "wait 1");
            string hearts = User.nowCoin.ToString();
            play.Do("click " + Row + "elementListButton", "wait 0.1");
            // The upgrade costs 10 gems, 22 down to 12, and no hearts.
            Assert.Equal(12, User.nowGem);
            Assert.Equal(hearts, User.nowCoin.ToString());
            Assert.Equal(2, User.nowLiveLevel[LiveType.SPECIAL][0]);
            Assert.Equal("15", TextAt(Row + "elementListButtonCoinText"));
            // The next price of 15 is more than the 12 gems held, so the press is refused and the
            // gem count stays 12.
            Refused(play, "click " + Row + "elementListButton");
            Assert.Equal(12, User.nowGem);
        }

        [Fact]
        public void TheTreeLevelsUpWithItsCinematicAndGrowsItsImage()
        {
            using Play play = Played();
            // 300 hearts cover the level-up from 2 to 3.
            GiveHearts(300);
            play.Do("click UI/Bottom/Tree", "wait 1", "click " + Tree + "HomeTree/elementListButton", "wait 0.5");
            // The tree panel is hidden half a second into the level-up; the 7-second wait lets it
            // finish.
            Assert.False(On("UI/Panels/Tree"));
            play.Do("wait 7");
            Assert.Equal(3, User.nowHomeTreeLevel);
            Assert.True(GameScene.Last.homeTree.homeTreeImageSet.GetChild(1).gameObject.activeSelf);
            // The bottom buttons are back at y 0 once it ends.
            Assert.Equal(0f, GameScene.Last.uiManager.bottomButtons.localPosition.y);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheTreeStatRowsPayTellTheirListenersAndStopAtTheTreesCap()
        {
            using Play play = Played();
            GiveHearts(100000);
            play.Do("click UI/Bottom/Tree", "wait 1");
            // tree level 2 allows level 3 of max animals, max create count and gauge speed; the fish rows wait for the river
            for (int i = 0; i < 2; i++)
                play.Do("click " + Tree + "MaxAnimalCount/elementListButton", "click " + Tree + "MaxCreateCount/elementListButton",
                    "click " + Tree + "GaugeSpeed/elementListButton", "wait 0.5");
            Assert.Equal(3, User.nowHomeTreeMaxAnimalCountLevel);
            // Level 3 of max animals gives 14 animals, and the create count shows 7.
            Assert.Equal(14, GameScene.Last.animalCountUi.liveMaxCount);
            Assert.EndsWith("/14", TextAt("UI/Top/Animals/Count"));
            Assert.EndsWith("/7", TextAt("UI/Bottom/Create/Count"));
            FieldInfo gauge = typeof(UI_InGameCreateButton).GetField("createAnimalGaugeFillSecondsDivide", BindingFlags.Instance | BindingFlags.NonPublic);
            // The gauge speed row at level 3 leaves a private divisor of 1/4.6, read by
            // reflection.
            Assert.Equal(1f / 4.6f, (float)gauge.GetValue(GameScene.Last.createButton), 4);

            Refused(play, "click " + Tree + "MaxAnimalCount/elementListButton");
            // At the cap, the row refuses the press and names the tree level it needs.
            Assert.Equal("Needs tree level 3", TextAt(Tree + "MaxAnimalCount/elementListButtonEffectText"));
            Refused(play, "click " + Tree + "MaxFishCount/elementListButton");
            Refused(play, "click " + Tree + "FishCreateSpeed/elementListButton");

            // Tree level 3 raises the cap, so max animals can go to level 4.
            play.Do("click " + Tree + "HomeTree/elementListButton", "wait 8", "click UI/Bottom/Tree", "wait 1",
                "click " + Tree + "MaxAnimalCount/elementListButton", "wait 0.5");
            Assert.Equal(4, User.nowHomeTreeMaxAnimalCountLevel);

            // Tree level 15 opens the fish rows, and the restart loads it.
            M_DataManager.Instance.OnUpdateNowHomeTreeLevel(15);
            play.Restart();
            GiveHearts(100000);
            play.Do("click UI/Bottom/Tree", "wait 1", "click " + Tree + "MaxFishCount/elementListButton", "click " + Tree + "FishCreateSpeed/elementListButton", "wait 0.5");
            Assert.Equal(6, GameScene.Last.fishCountUi.liveMaxCount);
            Assert.Equal(19f, VarList.GetFishCreateSpeed());
            play.Restart();
            // The fish speed level bought before the restart is still 2 after it.
            Assert.Equal(2, User.nowHomeTreeFishCreateSpeedLevel);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ABottomTabOpensItsPanelClosesOnASecondTapSwitchesAndClosesWhenTheFieldIsTouched()
        {
            using Play play = Played();
            play.Do("click UI/Bottom/Upgrade", "wait 1");
            Assert.True(On("UI/Panels/Upgrade"));
            play.Do("click UI/Bottom/Upgrade", "wait 1");
            // A second tap on the same tab closes its panel.
            Assert.False(On("UI/Panels/Upgrade"));
            play.Do("click UI/Bottom/Upgrade", "wait 1", "click UI/Bottom/Shop", "wait 1");
            // Tapping another tab closes the open panel and opens the new one.
            Assert.False(On("UI/Panels/Upgrade"));
            Assert.True(On("UI/Panels/Shop"));
            play.Do("touch 4 6", "wait 1");
            // Touching the field closes the open panel.
            Assert.False(On("UI/Panels/Shop"));
            play.Do("click UI/Bottom/Gems", "wait 1");
            Assert.True(On("UI/Panels/Gems"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
