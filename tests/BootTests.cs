using System.IO;
using NorvelixLibrary.EnumList;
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
            M_DataManager.Instance.OnUpdateNowGem(42);
            play.Restart();
            Assert.NotEqual(42, M_DataManager.Instance.dbUser.nowGem);

            M_DataManager.Instance.OnUpdateNowGem(42);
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
            string english = LocalizationManager.instance.GetLocalizedValue("레벨");
            LocalizationManager.instance.ChangeLocalizedText(LanguageType.KOREAN);
            Assert.NotEqual(english, LocalizationManager.instance.GetLocalizedValue("레벨"));
            Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("no such key"));
        }

        [Fact]
        public void EventsReachListenersAndRemoveAllExceptEventKeepsOnlyThatOne()
        {
            using var play = new Play();
            var listener = M_EventManager.Instance;
            int heard = 0;
            M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_NEW_BOOK, (type, sender, param) => heard += (int)param);
            M_EventManager.Instance.AddListener(EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER, (type, sender, param) => heard += 10);
            M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_BOOK, listener, 1);
            Assert.Equal(1, heard);

            M_EventManager.Instance.RemoveAllExceptEvent(EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER);
            M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_BOOK, listener, 1);
            M_EventManager.Instance.PostNotification(EVENT_TYPE.INIT_EVENT_LISTENER_IN_MANAGER, listener);
            Assert.Equal(11, heard);
        }
    }
}
