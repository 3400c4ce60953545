/*
 * Boots the game through Play and checks what boot leaves behind. A first boot opens scene index
 * 2, loads quiz data and writes a save with visit count, coins and quit time while the tutorial
 * stays unfinished. A restart keeps earlier changes only once the tutorial flag is set.
 * Localization gives different values per language and a fixed text for unknown keys.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstBootWritesAFreshSaveAndOpensTheGameScene()
        {
            using var play = new Play();
            Assert.Equal(2, EngineHost.ActiveSceneIndex);
            Assert.NotNull(M_DataManager.Instance.quizInfo);
            string save = File.ReadAllText(Path.Combine(play.Dir, "PlayerPrefs.json"));
            Assert.Contains("\"visitCount\"", save);
            Assert.Contains("\"nowCoin\"", save);
            Assert.Contains("\"lastQuitTime\"", save);
            Assert.False(M_DataManager.Instance.dbUser.isCompleteTutorial);
        }

        [Fact]
        public void ALaterBootLoadsTheSaveOnlyOnceTheTutorialIsComplete()
        {
            using var play = new Play();
            // Without the tutorial flag the restart does not load the save, so these 42 gems are
            // lost.
            M_DataManager.Instance.OnUpdateNowGem(42);
            play.Restart();
            Assert.NotEqual(42, M_DataManager.Instance.dbUser.nowGem);

            M_DataManager.Instance.OnUpdateNowGem(42);
            // Setting the tutorial flag is what makes the next restart load the save, so the same
            // 42 gems now survive it.
            M_DataManager.Instance.OnUpdateIsCompleteTutorial();
            play.Restart();
            Assert.Equal(42, M_DataManager.Instance.dbUser.nowGem);
            Assert.True(M_DataManager.Instance.dbUser.isCompleteTutorial);
        }

        [Fact]
        public void LocalizationGivesTheLanguagesValueOrTheNotFoundText()
        {
            using var play = new Play();
            LocalizationManager.instance.ChangeLocalizedText(LanguageType.ENGLISH);
            // Only the difference between the two languages is checked, not any particular
            // wording.
            string english = LocalizationManager.instance.GetLocalizedValue("레벨");
            LocalizationManager.instance.ChangeLocalizedText(LanguageType.KOREAN);
            Assert.NotEqual(english, LocalizationManager.instance.GetLocalizedValue("레벨"));
            Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("no such key"));
        }
    }
}
