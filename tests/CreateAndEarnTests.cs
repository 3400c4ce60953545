/*
 * Drives the game through Play the way a player would, with clicks, waits and drags. It then
 * checks the saved user data, on-screen texts and the drops heard on CREATE_COIN_OBJECT. Islander
 * builds each starting state by changing the save through M_DataManager, setting the tutorial flag
 * and restarting, since a boot loads the save only after the tutorial is done. Live adds an animal
 * to that save, Animals and AnimalCount read the live list of O_GameFlow, and WatchDrops records
 * each drop with its live as it happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvelixLibrary.EnumList;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Creating animals, auto-create, hearts and gems, merging, contacts, liked objects, party time.</summary>
    public class CreateAndEarnTests
    {
        /// <summary>
        /// Paths of the charge counter, shown as remaining/max, and of the live animal counter,
        /// shown as count/limit.
        /// </summary>
        const string Charges = "UI/Bottom/Create/Count", LiveCount = "UI/Top/Animals/Count";

        /// <summary>A player past the tutorial with 5 charges and auto-create off; setUp adds to the save
        /// through the game's own M_DataManager calls before the game starts again.</summary>
        static Play Islander(Action<M_DataManager> setUp = null)
        {
            var play = new Play();
            M_DataManager data = M_DataManager.Instance;
            // Auto-create is off so that charges are spent only by clicks, unless setUp switches
            // it back on.
            data.OnUpdateIsAutoCreate(false);
            data.OnUpdateNowCreateAnimalOnce(5);
            setUp?.Invoke(data);
            data.EditComplete();
            // The tutorial flag has to be set before the restart, or the boot ignores every change
            // made above.
            data.OnUpdateIsCompleteTutorial();
            play.Restart();
            return play;
        }

        static void Live(M_DataManager data, LiveType type, int index, float x, float y)
        {
            // Max keeps the species' level at least 1 and leaves a higher one alone: level 0
            // becomes 1, level 3 stays 3.
            data.OnUpdateNowLiveLevel(type, index, Math.Max(1, data.dbUser.nowLiveLevel[type][index]));
            // Each call adds another saved animal of that species at (x, y), so five calls place
            // five animals.
            data.OnUpdateNowActiveLive(type, index, new Vector3(x, y, 0));
        }

        static string Text(string path) { return EngineHost.Find(path).GetComponent<Text>().text; }
        /// <summary>
        /// Filters by liveIndex; the list order decides which animal is [0] and which is [1] in the
        /// drags below.
        /// </summary>
        static List<P_Live> Animals(int index) { return O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL].Where(l => l.liveIndex == index).ToList(); }
        static int AnimalCount { get { return O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL].Count; } }
        static M_DataManager.DBUser User { get { return M_DataManager.Instance.dbUser; } }

        /// <summary>Hearts each live drops (CREATE_COIN_OBJECT), by the dropping live.</summary>
        static List<(P_Live live, float amount)> WatchDrops()
        {
            var drops = new List<(P_Live, float)>();
            // The sender is the dropping live and param is a CreateCoin; the listener stays for
            // the whole test, so the list keeps growing until cleared.
            M_EventManager.Instance.AddListener(EVENT_TYPE.CREATE_COIN_OBJECT, (type, sender, param) => drops.Add(((P_Live)sender, ((CreateCoin)param).coinAmount)));
            return drops;
        }

        [Fact]
        public void CreateSpawnsAtTheCameraCentreUntilChargesOrRoomRunOut()
        {
            // Five index-1 animals fill half of the 10-animal limit before any click.
            using var play = Islander(d => { for (int i = 0; i < 5; i++) Live(d, LiveType.ANIMAL, 1, -4 + 2 * i, 6); });
            play.Do("click UI/Bottom/Create", "click UI/Bottom/Create");
            // Two clicks spend two of five charges, 5 - 2 = 3, and both new index-0 animals stand
            // at the origin.
            Assert.Equal("3/5", Text(Charges));
            Assert.Equal(3, User.nowCreateAnimalOnce);
            Assert.Equal(2, Animals(0).Count);
            Assert.All(Animals(0), a => Assert.True(a.trans.position.magnitude < 0.1f));
            Assert.Equal(2, User.nowActiveLive[LiveType.ANIMAL].Count(l => l.liveIndex == 0));

            play.Do("click UI/Bottom/Create", "click UI/Bottom/Create", "click UI/Bottom/Create");
            Assert.Equal("0/5", Text(Charges));
            // With no charge left the click only shows the message; 5 placed plus 5 created make
            // 10.
            play.Do("click UI/Bottom/Create");
            Assert.Contains("No caterpillar ready yet", play.Show());
            Assert.Equal(10, AnimalCount);

            // At a gauge speed of 5 seconds, 5.5 seconds refills exactly one charge.
            play.Do("wait 5.5");
            Assert.Equal("1/5", Text(Charges));
            Text count = EngineHost.Find(LiveCount).GetComponent<Text>();
            Color first = count.color;
            // The island is full at 10, so the click spends nothing, turns the count red and
            // leaves 1/5; half a second later the colour is back.
            play.Do("click UI/Bottom/Create");
            Assert.Equal(Color.red, count.color);
            Assert.Contains("The island is full of animals", play.Show());
            Assert.Equal("10/10", count.text);
            Assert.Equal("1/5", Text(Charges));
            play.Do("wait 0.5");
            Assert.Equal(first, count.color);

            // The restart shows that all ten animals were saved.
            play.Restart();
            Assert.Equal(10, AnimalCount);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ChargesRefillOneAGaugeAndOneFor7SecondsAwayAndAreKept()
        {
            using var play = Islander();
            Assert.Equal(5f, VarList.GetGaugeSpeed());
            // One click, then 4.8 seconds of a 5-second gauge, leaves 4/5; 0.4 seconds more
            // reaches 5/5.
            play.Do("click UI/Bottom/Create", "wait 4.8");
            Assert.Equal("4/5", Text(Charges));
            play.Do("wait 0.4");
            Assert.Equal("5/5", Text(Charges));

            for (int i = 0; i < 5; i++) play.Do("click UI/Bottom/Create");
            // Thirty seconds paused give one charge per 7 seconds away, 30 / 7 rounded down to 4,
            // so 0 becomes 4/5.
            play.Do("pause", "wait 30", "resume", "wait 0.2");
            Assert.Equal("4/5", Text(Charges));
            Assert.Equal(4, User.nowCreateAnimalOnce);

            play.Restart();
            Assert.Equal("4/5", Text(Charges));
        }

        [Fact]
        public void AutoCreateSpawnsAnAnimalEachFullGaugeWhileSwitchedOn()
        {
            using var play = Islander(d => d.OnUpdateIsAutoCreate(true));
            Assert.Equal("Auto", Text("UI/Auto/Toggle/Label"));
            // Nothing spawns after 25 seconds but one animal does after 31, so the auto gauge
            // fills between the two.
            play.Do("wait 25");
            Assert.Equal(0, AnimalCount);
            play.Do("wait 6");
            Assert.Single(Animals(0));
            // The auto spawn spends a charge as a click does: 5 becomes 4.
            Assert.Equal("4/5", Text(Charges));

            // While switched off, 35 seconds spawn nothing; switching it on again spawns within
            // 0.1 seconds because the gauge is already full.
            play.Do("click UI/Auto/Toggle", "wait 35");
            Assert.Equal("Off", Text("UI/Auto/Toggle/Label"));
            Assert.False(User.isAutoCreate);
            Assert.Equal(1, AnimalCount);
            play.Do("click UI/Auto/Toggle", "wait 0.1");
            Assert.Equal(2, AnimalCount);
        }

        [Fact]
        public void AFullAutoGaugeCreatesAsSoonAsAMergeMakesRoom()
        {
            using var play = Islander(d =>
            {
                d.OnUpdateIsAutoCreate(true);
                // Two index-1 animals and eight of index 24, the species that does not merge, fill
                // all 10 places.
                Live(d, LiveType.ANIMAL, 1, -4, 5); Live(d, LiveType.ANIMAL, 1, -4, -3);
                for (int i = 0; i < 8; i++) Live(d, LiveType.ANIMAL, 24, -4 + i, 8);
            });
            // After 31 seconds the gauge is full but there is no room: still 10 animals and 5/5
            // charges.
            play.Do("wait 31");
            Assert.Equal(10, AnimalCount);
            Assert.Equal("5/5", Text(Charges));
            // Merging the two index-1 animals frees one place, and the full gauge fills it at once
            // with an index-0 animal, so the count stays 10.
            play.Drag(Animals(1)[1].trans.position, Animals(1)[0].trans.position, 0.5);
            Assert.Equal(10, AnimalCount);
            Assert.Single(Animals(0));
        }

        [Fact]
        public void AnimalsDropHeartsAndSpecialsSometimesGemsAndBothAreKept()
        {
            using var play = Islander(d =>
            {
                for (int i = 0; i < 5; i++) Live(d, LiveType.ANIMAL, 0, -4 + 2 * i, 6);
                for (int i = 0; i < 10; i++) Live(d, LiveType.SPECIAL, 0, -4.5f + i, -6);
            });
            // The per-second figure is read before any wait, from the saved lives alone.
            Assert.Equal("63", Text("UI/Top/PerSecond/Amount"));
            var drops = WatchDrops();
            play.Do("wait 10");
            Assert.Contains(drops, d => d.live.liveType == LiveType.ANIMAL && d.amount == 1f);
            Assert.Contains(drops, d => d.live.liveType == LiveType.SPECIAL && d.amount == 50f);
            // Ten seconds of drops at 1 per animal and 50 per special must come to more than 299.
            Assert.True(User.nowCoin > 299, User.nowCoin.ToString());

            // Gems drop only sometimes, so 10-second waits repeat, up to 100 times, until one
            // arrives.
            for (int i = 0; i < 100 && User.nowGem == 0; i++) play.Do("wait 10");
            Assert.True(User.nowGem > 0);
            play.Do("wait 2");
            Assert.Equal(User.nowGem.ToString(), Text("UI/Top/Gem/Amount"));
            Assert.Equal(User.nowCoin.ToString(), Text("UI/Top/Coin/Amount"));
            string coins = User.nowCoin.ToString();
            int gems = User.nowGem;

            // The restart must restore the same coins and gems that were shown on screen.
            play.Restart(1);
            Assert.Equal(coins, User.nowCoin.ToString());
            Assert.Equal(gems, User.nowGem);
        }

        [Fact]
        public void TwoAlikeMergeIntoTheNextSpeciesButOthersAndTheLastDoNot()
        {
            using var play = Islander(d =>
            {
                Live(d, LiveType.ANIMAL, 1, -4, 5); Live(d, LiveType.ANIMAL, 1, -4, -3); Live(d, LiveType.ANIMAL, 0, 4, 5);
                Live(d, LiveType.ANIMAL, 24, 4, -3); Live(d, LiveType.ANIMAL, 24, 0, -8);
            });
            // An index-0 animal dragged onto an index-1 one does not merge, and neither do two of
            // index 24, the last species: still 5 animals.
            play.Drag(Animals(0)[0].trans.position, Animals(1)[0].trans.position);
            play.Drag(Animals(24)[0].trans.position, Animals(24)[1].trans.position);
            Assert.Equal(5, AnimalCount);
            Assert.Equal(2, Animals(24).Count);

            // Two index-1 animals merge into one index-2 animal: 5 becomes 4, the new species is
            // saved at level 1 and flagged as new, and the book popup names it.
            play.Drag(Animals(1)[1].trans.position, Animals(1)[0].trans.position);
            Assert.Equal(4, AnimalCount);
            Assert.Empty(Animals(1));
            Assert.Single(Animals(2));
            Assert.Equal(1, User.nowActiveLive[LiveType.ANIMAL].Count(l => l.liveIndex == 2));
            Assert.Equal(1, User.nowLiveLevel[LiveType.ANIMAL][2]);
            Assert.True(User.isShouldShowNewLive[LiveType.ANIMAL][2]);
            Assert.Contains("UI/Popups/BookDetail/Level: \"Lv. 1 Butterfly\"", play.Show());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TwoFrogsAtTheFlowerSingAndCompleteTheCurrentQuest()
        {
            using var play = Islander(d =>
            {
                // Three quiz steps forward make the frog scene the current quest, unlike the seven
                // steps of the next test.
                for (int i = 0; i < 3; i++) d.OnUpdateNowQuizProgress();
                // Object 1 goes at (-3, -5), beside the frog placed at (-5, -6) and the spot the
                // other frog is dragged to.
                d.OnUpdateNowActiveObject(1, new Vector3(-3, -5, 0));
                Live(d, LiveType.ANIMAL, 1, -5, -6); Live(d, LiveType.ANIMAL, 1, 3, 3);
            });
            play.Drag(Animals(1)[1].trans.position, new Vector3(-1.8f, -3.6f, 0));
            string screen = play.Show();
            Assert.Contains("The frogs sing by the flower", screen);
            // Splitting on "bubble SING" gives one more piece than there are matches, so 2 means
            // both frogs sing.
            Assert.Equal(2, screen.Split("bubble SING").Length - 1);
            Assert.True(User.isNowQuizComplete);

            play.Do("click UI/Top/Achievements", "wait 1", "click UI/Popups/Achievement/Tabs/Quiz", "wait 0.5");
            Assert.Contains("UI/Popups/Achievement/Quiz/rewardButtonText: \"Claim\"", play.Show());
            string hearts = User.nowCoin.ToString();
            play.Do("click UI/Popups/Achievement/Quiz/rewardButton", "wait 1");
            // Claiming moves the quiz progress from 3 to 4 and pays at least 1800 coins.
            Assert.Equal(4, User.nowQuizProgress);
            Assert.True(long.Parse(User.nowCoin.ToString()) >= long.Parse(hearts) + 1800);
        }

        [Fact]
        public void AContactOffTheCurrentQuestPlaysItsSceneButCompletesNothing()
        {
            using var play = Islander(d =>
            {
                // Seven steps forward leave the current quest elsewhere, so the chick scene plays
                // but completes nothing.
                for (int i = 0; i < 7; i++) d.OnUpdateNowQuizProgress();
                Live(d, LiveType.ANIMAL, 4, -3, 3); Live(d, LiveType.ANIMAL, 0, 3, 3);
            });
            var drops = WatchDrops();
            // The caterpillar is dropped half a unit above the chick.
            play.Drag(Animals(0)[0].trans.position, Animals(4)[0].trans.position + new Vector3(0, 0.5f, 0), 0.5);
            Assert.Contains("The chick ate the caterpillar", play.Show());
            // The chick, index 4, drops 30, and the eaten caterpillar is gone both from the scene
            // and from the save.
            Assert.Contains(drops, d => d.live.liveIndex == 4 && d.amount == 30f);
            Assert.Empty(Animals(0));
            Assert.DoesNotContain(User.nowActiveLive[LiveType.ANIMAL], l => l.liveIndex == 0);
            Assert.False(User.isNowQuizComplete);
        }

        [Fact]
        public void AnAnimalNearALikedObjectFollowsItAndDropsMore()
        {
            using var play = Islander(d =>
            {
                // Object 0 sits at (2.5, -4); the index-0 animal at (1, -2) is near it and the one
                // at (-4, 8) is far.
                d.OnUpdateNowActiveObject(0, new Vector3(2.5f, -4, 0));
                Live(d, LiveType.ANIMAL, 0, 1, -2); Live(d, LiveType.ANIMAL, 0, -4, 8); Live(d, LiveType.ANIMAL, 1, -4, -8);
            });
            var drops = WatchDrops();
            play.Do("wait 8");
            // The two are told apart by y, as the near one stays below 2 and the far one above it.
            P_Live near = Animals(0).Single(a => a.trans.position.y < 2), far = Animals(0).Single(a => a.trans.position.y >= 2);
            Assert.NotNull(near.followIcon);
            Assert.True(Vector3.Distance(near.trans.position, new Vector3(2.5f, -4, 0)) < VarList.happyRangeDist);
            Assert.Null(far.followIcon);
            Assert.Contains("follow icon", play.Show());
            // Every index-0 drop, the far animal's too, is 1.1, the base of 1 raised by 10%, while
            // index 1 keeps 2.
            Assert.All(drops.Where(d => d.live.liveIndex == 0), d => Assert.Equal(1.1f, d.amount, 3));
            Assert.All(drops.Where(d => d.live.liveIndex == 1), d => Assert.Equal(2f, d.amount, 3));
            // Makes sure index-1 drops happened, so the All check above is not passing on an empty
            // list.
            Assert.Contains(drops, d => d.live.liveIndex == 1);
        }

        [Fact]
        public void PlacingALikedObjectRaisesTheDropOfItsAnimalsByItsHappyEffect()
        {
            using var play = Islander(d =>
            {
                d.OnUpdateNowObjectCount(0);
                // Level 3 gives index 0 a drop of 1.2 before any object is placed.
                d.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 3);
                Live(d, LiveType.ANIMAL, 0, -4, 6); Live(d, LiveType.ANIMAL, 1, 4, 6);
            });
            var drops = WatchDrops();
            play.Do("wait 6");
            Assert.Contains(drops, d => d.live.liveIndex == 0 && Math.Abs(d.amount - 1.2f) < 0.001f);

            // In edit mode the first animal row's edit button is pressed, the object is dragged
            // from (0, 0) to (-3, -5), and the edit is confirmed.
            play.Do("click UI/Bottom/Edit", "wait 1", "click UI/Edit/Drawer/Tabs/Animal", "wait 1",
                "click UI/Edit/Drawer/Animal/EditRow(Clone)[0]/editButton", "wait 1", "drag 0 0 -3 -5", "wait 1", "click UI/Edit/Done", "wait 1");
            drops.Clear();
            play.Do("wait 6");
            Assert.Contains(drops, d => d.live.liveIndex == 0);
            // With the object placed, 1.2 grows by 10% to 1.32, while index 1 stays at 2.
            Assert.All(drops.Where(d => d.live.liveIndex == 0), d => Assert.Equal(1.32f, d.amount, 3));
            Assert.All(drops.Where(d => d.live.liveIndex == 1), d => Assert.Equal(2f, d.amount, 3));
        }

        [Fact]
        public void PartyTimeCosts10GemsRefillsChargesFastFor30SecondsAndLocksFor60()
        {
            // Twenty gems pay for one party time at 10 and leave 10.
            using var play = Islander(d => d.OnUpdateNowGem(20));
            play.Do("click UI/Bottom/Tree", "wait 0.5", "click UI/Panels/Tree/PartyTime/Start", "wait 1");
            Assert.Equal(10, User.nowGem);
            Assert.Equal("10", Text("UI/Top/Gem/Amount"));
            Assert.Contains("UI/Panels/Tree/PartyTime/Start (cannot be pressed)", play.Show());
            // The boost ends within 30 seconds and the lock within 60; the ranges allow for the
            // second already waited.
            Assert.InRange((User.partyTimeEffectTime - EngineHost.Now).TotalSeconds, 28, 30);
            Assert.InRange((User.partyTimeFinshTime - EngineHost.Now).TotalSeconds, 58, 60);

            play.Do("click UI/Bottom/Tree");
            // Five clicks and one second later the charges are back at 5/5, which only the fast
            // refill allows.
            for (int i = 0; i < 5; i++) play.Do("click UI/Bottom/Create");
            play.Do("wait 1");
            Assert.Equal("5/5", Text(Charges));

            // Once the 30-second boost is over, one click leaves 4/5 a second later, since the
            // normal gauge takes 5 seconds.
            play.Do("wait 30", "click UI/Bottom/Create", "wait 1");
            Assert.Equal("4/5", Text(Charges));
            play.Do("click UI/Bottom/Tree", "wait 0.5");
            Assert.Contains("UI/Panels/Tree/PartyTime/Start (cannot be pressed)", play.Show());
            play.Do("wait 30");
            // After another 30 seconds the lock is over; stripping \r and appending \n makes the
            // match require the line to end right after the path, with no cannot-be-pressed note.
            Assert.Contains("button UI/Panels/Tree/PartyTime/Start\n", play.Show().Replace("\r", "") + "\n");
        }

        [Fact]
        public void GemsArrivingDuringPartyTimesLockLeaveItLocked()
        {
            // Twenty-one gems leave 11 after paying, still more than the cost of 10.
            using var play = Islander(d => d.OnUpdateNowGem(21));
            play.Do("click UI/Bottom/Tree", "wait 0.5", "click UI/Panels/Tree/PartyTime/Start", "wait 1");
            // A gem gain is posted while locked; the button must stay unusable even though the
            // gems would pay for it.
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, null, 1);
            play.Do("wait 1");
            Assert.Contains("UI/Panels/Tree/PartyTime/Start (cannot be pressed)", play.Show());
        }
    }
}
