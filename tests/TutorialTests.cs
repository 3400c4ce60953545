/*
 * Tests drive a game session through Play, read its rendered text from Show, and check the user
 * record in M_DataManager and the EngineHost exception counter. One test checks the opening
 * screen; the other plays the tutorial, then restarts to confirm the progress was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        [Fact]
        public void ANewPlayerIsGreetedByTheTutorialWithoutErrors()
        {
            using var play = new Play(60);
            string screen = play.Show();
            Assert.Contains("UI/Tutorial/Panel/Finger0", screen);
            Assert.Contains("Make an animal", screen);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void TheTutorialRunsToTheFirstTreeLevelUpAndIsSaved()
        {
            using var play = new Play(0);
            play.PlayTutorial();
            Assert.DoesNotContain("UI/Tutorial", play.Show());
            Assert.Equal(2, M_DataManager.Instance.dbUser.nowHomeTreeLevel);
            Assert.Equal(2, M_DataManager.Instance.dbUser.nowQuizProgress);
            Assert.True(M_DataManager.Instance.dbUser.isNowQuizComplete);
            Assert.Equal(0, EngineHost.ExceptionCount);

            // Restarting shows whether the tutorial result survives a new session.
            play.Restart();
            Assert.True(M_DataManager.Instance.dbUser.isCompleteTutorial);
            // Keeps only the text after the last "field:" marker, or the whole screen if there is
            // none.
            string field = play.Show().Split("field:").Last();
            Assert.Contains("animal 1 at", field);
            Assert.Contains("object 0 at (2.5, -4.0)", field);
            Assert.DoesNotContain("UI/Tutorial", play.Show());
        }
    }
}
