/*
 * End-to-end tests of the skill bar (sunshine, rain, song, recharge), skill upgrades, the free-gem
 * ad, the gold apple and the offline reward. Each test starts from Island, which writes a save
 * through M_DataManager and restarts, or builds a similar save inline. Time-based checks compare
 * the saved finish times in dbUser against UnbiasedTime through Left and Near, within one second.
 * Payouts are captured by subscribing to M_EventManager events with Heard before the action that
 * fires them. Pauses and restarts check that cooldowns and rewards follow wall time rather than
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameHost;
using NorvelixLibrary.EnumList;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Skills 0-3 and their upgrades, free gems by ad, the gold apple, the offline reward.</summary>
    public class SkillAdsOfflineTests
    {
        /// <summary>A player past the tutorial (set through the game's own save), with these gems and 5 animals
        /// to create, on an empty island.</summary>
        static Play Island(int gems = 0)
        {
            // The save is written before Restart, so the session that runs the test starts from
            // these values.
            var play = new Play();
            M_DataManager.Instance.OnUpdateNowGem(gems);
            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(5);
            M_DataManager.Instance.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 1);
            M_DataManager.Instance.OnUpdateIsCompleteTutorial();
            play.Restart();
            return play;
        }

        /// <summary>
        /// Asserts that the game's reply to clicking the path begins with "cannot be pressed".
        /// </summary>
        static void Refused(Play play, string path)
        {
            Assert.StartsWith("cannot be pressed", play.Game.Run("click " + path));
        }

        /// <summary>
        /// Seconds from the unbiased clock's now to the finish time. The result is negative once
        /// that time has passed.
        /// </summary>
        static double Left(DateTime finish) { return (finish - UnbiasedTime.Instance.Now()).TotalSeconds; }

        /// <summary>
        /// Allows one second either way, to absorb the waits that sit between an action and the
        /// check.
        /// </summary>
        static void Near(double expected, double actual) { Assert.InRange(actual, expected - 1, expected + 1); }

        static M_DataManager.DBUser User { get { return M_DataManager.Instance.dbUser; } }

        /// <summary>Records what an event carried, from now on.</summary>
        static List<object> Heard(EVENT_TYPE type)
        {
            var heard = new List<object>();
            M_EventManager.Instance.AddListener(type, (t, sender, param) => heard.Add(param));
            return heard;
        }

        [Fact]
        public void SunshineMakesHeartsWorthFiveTimesThenCoolsDownThroughAPause()
        {
            using var play = Island();
            play.Do("click UI/Bottom/Create", "wait 12");
            var hearts = Heard(EVENT_TYPE.GAIN_COIN_UI);
            play.Do("wait 11");
            // The last heart gain before sunshine is the baseline for the ×5 check.
            float plain = (float)hearts.Last();
            play.Do("click UI/Skills/Toggle", "wait 1", "click UI/Skills/Sunshine", "wait 12");
            Assert.Contains("overlay UI/Sunshine", play.Show());
            Assert.Equal(plain * 5f, (float)hearts.Last(), 2);
            Refused(play, "UI/Skills/Sunshine");

            play.Do("wait 25", "pause", "wait 100", "resume", "wait 1");
            Assert.DoesNotContain("overlay UI/Sunshine", play.Show());
            // The click was 138 s ago (12 + 25 + 100 paused + 1). With 30 s of effect and 300 s of
            // cooldown, 192 s remain, shown as 3 minutes.
            Near(300 + 30 - 138, Left(User.skillCooltimeFinishTime[0]));
            string icon = play.Show("UI/Skills/Sunshine");
            Assert.Contains("Sunshine (cannot be pressed)", icon);
            Assert.Contains("Minutes: \"3\"", icon);
            // Waiting 200 s passes the 192 s left, so the click is accepted.
            play.Do("wait 200", "click UI/Skills/Sunshine");
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RainFallsAndEveryCreatureDropsEverySecondWhileItLasts()
        {
            using var play = Island();
            play.Do("click UI/Bottom/Create", "click UI/Bottom/Create", "wait 6");
            var drops = Heard(EVENT_TYPE.CREATE_COIN_OBJECT);
            play.Do("wait 10");
            // Drops counted over 10 s before rain; the check below allows 2 to 5.
            int plain = drops.Count;
            play.Do("click UI/Skills/Toggle", "click UI/Skills/Rain", "wait 2");
            Assert.Contains("drops falling", play.Show());
            drops.Clear();
            play.Do("wait 10");
            Assert.InRange(plain, 2, 5);
            // Two animals dropping once a second for 10 s gives about 20, hence the range 18 to
            // 22.
            Assert.InRange(drops.Count, 18, 22);
            Refused(play, "UI/Skills/Rain");
            play.Do("wait 25");
            Assert.DoesNotContain("drops falling", play.Show());
            Assert.Contains("Rain (cannot be pressed)", play.Show("UI/Skills/Rain"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void SongCostsThreeGemsForARandomDiscoveredAnimalAndKeepsThemWhenTheFieldIsFull()
        {
            // With 9 gems, one song costs 3 (9 → 6) and brings one animal.
            using var play = Island(gems: 9);
            play.Do("click UI/Skills/Toggle", "wait 1", "click UI/Skills/Song", "wait 2");
            Assert.Equal(6, User.nowGem);
            Assert.Single(O_GameFlow.Instance.activeAnimalList);
            Assert.Contains("overlay UI/Song", play.Show());
            Refused(play, "UI/Skills/Song");

            // the recharge ad clears the song's cooldown; then the field is filled
            play.Do("click UI/Skills/Recharge", "wait 2");
            for (int i = 0; i < 9; i++) play.Do("click UI/Bottom/Create", "wait 8");
            Assert.Equal("10/10", GameScene.Last.animalCountUi.liveCount + "/" + GameScene.Last.animalCountUi.liveMaxCount);
            play.Do("click UI/Skills/Song", "wait 1");
            // On a full field (10/10) the song adds no animal, costs no gems and shows the
            // full-island message.
            Assert.Equal(10, O_GameFlow.Instance.activeAnimalList.Count);
            Assert.Equal(6, User.nowGem);
            Assert.Contains("The island is full of animals", play.Show());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RechargeByAdClearsTheOtherCooldownsAndItsOwnEndsOnTimeAfterARestart()
        {
            using var play = Island();
            play.Do("click UI/Skills/Toggle", "wait 1");
            // Recharge is refused with no other skill cooling down.
            Refused(play, "UI/Skills/Recharge");
            play.Do("click UI/Skills/Sunshine", "wait 31", "click UI/Skills/Recharge", "wait 2");
            Assert.Contains("Skills recharged", play.Show());
            Assert.DoesNotContain("Sunshine (cannot be pressed)", play.Show("UI/Skills/Sunshine"));
            // Recharge starts its own cooldown of about 600 s; 599 allows for the 2 s wait after
            // the click.
            Near(599, Left(User.skillCooltimeFinishTime[3]));

            // the player comes back when 60 s of the recharge's cooldown are left, and the sunshine cools
            play.Do("click UI/Skills/Sunshine");
            // Moving the recharge's finish time to 60 s from now and restarting stands in for
            // coming back late. The range 30 to 120 allows for time used by the restart.
            M_DataManager.Instance.OnUpdateSkillCooltimeFinishTime(3, UnbiasedTime.Instance.Now().AddSeconds(60));
            play.Restart();
            double left = Left(User.skillCooltimeFinishTime[3]);
            Assert.InRange(left, 30, 120);
            // Five seconds before the recharge's end it is still refused. Six more seconds make it
            // usable, and it clears the sunshine clicked before the restart.
            play.Do("click UI/Skills/Toggle", "wait " + (left - 5));
            Refused(play, "UI/Skills/Recharge");
            play.Do("wait 6", "click UI/Skills/Recharge", "wait 2");
            Assert.DoesNotContain("Sunshine (cannot be pressed)", play.Show("UI/Skills/Sunshine"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ASkillUsedAgainAfterRechargeStaysLockedUntilItsNewCooldownEnds()
        {
            using var play = Island();
            play.Do("click UI/Skills/Toggle", "wait 1", "click UI/Skills/Sunshine", "wait 31", "click UI/Skills/Recharge", "wait 1.5",
                "click UI/Skills/Sunshine", "wait 4");
            // used again within the 3 s the first sunshine fades out in, it stays on
            Assert.Contains("overlay UI/Sunshine", play.Show());
            // The second sunshine starts while the first is still fading out, so the ray must stay
            // active.
            Assert.True(EngineHost.Find("UI/Sunshine/Ray0").activeSelf);
            // Waits until 2 s before the new cooldown ends. The skill is refused then and accepted
            // 3 s later.
            play.Do("wait " + (Left(User.skillCooltimeFinishTime[0]) - 2));
            Refused(play, "UI/Skills/Sunshine");
            play.Do("wait 3", "click UI/Skills/Sunshine");
        }

        [Fact]
        public void ASunshineRayStoppedJustPastTheTopMarkWrapsAroundTheNextTime()
        {
            using var play = Island();
            // Skill 0 is set to level 2 in the save before the restart, so its effect runs longer
            // than at level 1.
            M_DataManager.Instance.OnUpdateNowSkillLevel(0, 2);
            play.Restart();
            Transform ray = EngineHost.Find("UI/Sunshine/Ray0").transform;
            float top = EngineHost.Find("UI/Sunshine/TopX").transform.localPosition.x;
            play.Do("click UI/Skills/Toggle", "wait 1", "click UI/Skills/Sunshine", "wait 29.8");
            // Steps in 0.02 s increments, up to 60 times, until the ray has passed below the top
            // mark's x.
            for (int i = 0; i < 60 && ray.localPosition.x >= top; i++) play.Do("wait 0.02");
            // the app is away until the sunshine has ended, so it stops while the ray fades out at the top
            play.Do("pause", "wait 10", "resume", "wait 4", "click UI/Skills/Recharge", "wait 1.5", "click UI/Skills/Sunshine", "wait 31.5");
            // After the recharge and a fresh sunshine, the ray must have come round past the top
            // mark again.
            Assert.True(ray.localPosition.x > top, ray.localPosition.x.ToString());
        }

        [Fact]
        public void SkillUpgradesPayGemsAndRaiseTheSavedLevel()
        {
            // 22 gems pay 10 for the sunshine upgrade (→ 12) and 10 for the song upgrade (→ 2).
            // Rain's upgrade is refused with 2 left.
            using var play = Island(gems: 22);
            play.Do("click UI/Bottom/Skill", "wait 1", "click UI/Panels/Skill/Sunshine/elementListButton", "wait 1");
            Assert.Equal(12, User.nowGem);
            Assert.Contains("Lv. 2 Sunshine", play.Show("UI/Panels/Skill/Sunshine"));
            Assert.Contains("for 35s", play.Show("UI/Panels/Skill/Sunshine"));
            play.Do("click UI/Panels/Skill/Song/elementListButton", "wait 1");
            Assert.Equal(2, User.nowGem);
            Refused(play, "UI/Panels/Skill/Rain/elementListButton");

            play.Restart();
            // Saved levels are in skill order sunshine, rain, song: 2, 1 and 2. Sunshine's level
            // is also written to ObscuredPrefs.
            Assert.Equal(new[] { 2, 1, 2 }, User.nowSkillLevel.Take(3).ToArray());
            Assert.Equal(2, ObscuredPrefs.GetInt("nowSkillLevel0"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void EffectAndCooldownTimesComeFromTheSkillLevel()
        {
            using var play = new Play();
            M_DataManager.Instance.OnUpdateNowGem(3);
            M_DataManager.Instance.OnUpdateIsCompleteTutorial();
            // Levels 3, 5 and 4 select entries 2, 4 and 3 of each skill's arrays, since the arrays
            // start at level 1.
            M_DataManager.Instance.OnUpdateNowSkillLevel(0, 3);
            M_DataManager.Instance.OnUpdateNowSkillLevel(1, 5);
            M_DataManager.Instance.OnUpdateNowSkillLevel(2, 4);
            play.Restart();
            play.Do("click UI/Skills/Toggle", "wait 1", "click UI/Skills/Sunshine", "click UI/Skills/Rain", "click UI/Skills/Song", "wait 1");
            J_SkillInfo[] info = M_DataManager.Instance.skillInfo;
            Assert.Equal(40, info[0].skillEffectTime[2]);
            // One second has passed since the clicks, so every expected time is reduced by 1.
            Near(info[0].skillEffectTime[2] - 1, Left(User.skillFinishTime[0]));
            Near(info[0].skillEffectTime[2] + info[0].skillCooltime[2] - 1, Left(User.skillCooltimeFinishTime[0]));
            Near(info[1].skillEffectTime[4] + info[1].skillCooltime[4] - 1, Left(User.skillCooltimeFinishTime[1]));
            // For the song (skill 2) the cooldown finish counts only the cooldown, with no effect
            // time added.
            Near(info[2].skillCooltime[3] - 1, Left(User.skillCooltimeFinishTime[2]));
            Assert.Matches("Sunshine/Seconds: \"3[89]\"", play.Show("UI/Skills/Sunshine"));
        }

        [Fact]
        public void FreeGemsByAdGiveThreeGemsAndLockTheButtonForAMinute()
        {
            using var play = Island();
            play.Do("click UI/Bottom/Gems", "wait 1", "click UI/Panels/Gems/FreeGems", "wait 2");
            Assert.Equal(3, User.nowGem);
            // The ad pays 3 gems and starts a 60 s lock, of which about 59 s are left after the 2
            // s wait.
            Near(59, Left(User.gainGemFinshTime));
            Assert.Matches("gauge  UI/Panels/Gems/FreeGems/Cooldown: 9[0-9]%", play.Show());
            Refused(play, "UI/Panels/Gems/FreeGems");
            play.Do("wait 40");
            // Forty seconds later about 19 of 60 s remain (19 / 60 ≈ 32 %).
            Assert.Contains("FreeGems/Cooldown: 32%", play.Show());
            play.Do("wait 20", "click UI/Panels/Gems/FreeGems", "wait 2");
            Assert.Equal(6, User.nowGem);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheGoldAppleGivesThreeHundredSecondsOfHeartsByAdAndComesBack()
        {
            using var play = Island();
            play.Do("wait 110");
            // No apple at 110 s, one by 120 s.
            Assert.DoesNotContain("gold apple", play.Show());
            play.Do("wait 10");
            Transform apple = GameScene.Last.goldFruitManager.goldFruit.transform;
            Assert.Contains("gold apple at", play.Show());
            play.Do("touch " + Play.At(apple.position), "wait 1");
            Assert.Contains("UI/Popups/GoldApple/Amount: \"300\"", play.Show());
            var hearts = Heard(EVENT_TYPE.GAIN_COIN_UI);
            play.Do("click UI/Popups/GoldApple/Watch", "wait 2");
            Assert.DoesNotContain("gold apple", play.Show());
            // Watching the ad pays the 300 shown on the popup as a single heart gain.
            Assert.Contains(300f, hearts.Cast<float>());

            play.Do("wait 121");
            Assert.Contains("gold apple at", play.Show());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void AfterAnHourAwayTheOfflineRewardIsReceivedOrDoubledByAd()
        {
            using var play = Island();
            // a later start, two hours after the quit (the save's quit time moved back)
            play.Game.Quit();
            ObscuredPrefs.SetString("lastQuitTime", UnbiasedTime.Instance.Now().AddHours(-2).ToBinary().ToString());
            PlayerPrefs.Save();
            play.Restart();
            var hearts = Heard(EVENT_TYPE.GAIN_COIN_UI);
            // Two hours away still pays 36,000, the same as one hour. 610 for 61 s gives 10 per
            // second, capped at 3600 s.
            Assert.Contains("UI/Popups/Offline/Amount: \"36000\"", play.Show());
            play.Do("click UI/Popups/Offline/Receive", "wait 1");
            Assert.Equal(new object[] { 36000f }, hearts.ToArray());
            Assert.DoesNotContain("UI/Popups/Offline", play.Show());

            play.Do("pause", "wait 600", "resume", "wait 1");
            // A 600 s pause earns 6000, and Double pays twice that, 12,000, as one gain.
            Assert.Contains("UI/Popups/Offline/Amount: \"6000\"", play.Show());
            play.Do("click UI/Popups/Offline/Double", "wait 2");
            Assert.Equal(12000f, hearts.Last());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheOfflineRewardComesOnlyPastAMinuteAndCountsAnHourAtMost()
        {
            using var play = Island();
            // A 59 s pause brings no popup. A 61 s pause earns 610.
            play.Do("pause", "wait 59", "resume", "wait 1");
            Assert.DoesNotContain("UI/Popups/Offline", play.Show());
            play.Do("pause", "wait 61", "resume", "wait 1");
            Assert.Contains("UI/Popups/Offline/Amount: \"610\"", play.Show());
            play.Do("click UI/Popups/Offline/Receive", "pause", "wait 3600", "resume", "wait 1");
            Assert.Contains("UI/Popups/Offline/Amount: \"36000\"", play.Show());
            // 9000 s away pays the same 36,000 as 3600 s.
            play.Do("click UI/Popups/Offline/Receive", "pause", "wait 9000", "resume", "wait 1");
            Assert.Contains("UI/Popups/Offline/Amount: \"36000\"", play.Show());
        }
    }
}
