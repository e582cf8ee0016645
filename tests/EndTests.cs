/*
 * Drives the dialog and end screen through the console and checks their text. The first test gives
 * the timing that dialog clicks need, the second checks scoring and the reset done by Play Again,
 * and the third calls the end screen's Setup directly for each result rule.
 */
using System.Collections.Generic;
using Xunit;

namespace GARTADOR.Tests
{
    public class EndTests : LevelTest
    {
        [Fact]
        public void ReachingTheEndOpensTheDialogWhichStepsThroughItsLines()
        {
            StartGameplay();
            var screen = Run("click 0 40", "wait 8");
            Assert.StartsWith("Dialog", screen);
            Assert.Contains("NPC: Welcome home, little bird. | Info: [Click to continue...]", screen);

            Assert.Contains("NPC: I see 2 cats behind you.", Run("click 0 0"));
            // The click 0.2 s after the last advance is ignored, but the next one, 0.4 s after
            // that advance, moves on. So the dialog only accepts a click somewhere between 0.2 and
            // 0.4 s after its last change.
            Assert.Contains("NPC: I see 2 cats behind you.", Run("wait 0.2", "click 0 0"));
            Assert.Contains("NPC: And 0 did not make it.", Run("wait 0.2", "click 0 0"));
            screen = Run("wait 0.4", "click 0 0");
            Assert.Contains("NPC: Will you give these cats a home? | Info: [Select a dialog option...]", screen);
            // Once options are offered, a click no longer advances the dialog, and only a choice
            // does.
            Assert.Equal(screen, Run("wait 0.4", "click 0 0"));

            // Choosing Yes empties the NPC line and shows the answer, and the next click leaves
            // the dialog for the End state.
            screen = Run("press Yes");
            Assert.Contains("NPC:  | Info: [Click to continue...] | Yes Text: Yes, all of them!", screen);
            Assert.StartsWith("End", Run("wait 0.4", "click 0 0"));
        }

        [Fact]
        public void TheEndScreenScoresTheRoundAndPlayAgainStartsAnother()
        {
            StartGameplay();
            var target = ScoreManager.Instance.TargetCatAdoption;
            var targets = new List<int>();
            // Subscribing only now means the single entry after Play Again is the new target
            // picked for the replay.
            GameManager.instance.EventMessageBus.OnTargetSet += targets.Add;
            var screen = PlayToTheEndScreen();
            Assert.Contains($"Target: {target} | Killed: Cats killed: 0 | Adopted Count: Cats adopted: 2/{target} | Result: ", screen);
            Assert.Contains(" | Play Again Text: ", screen);

            screen = Run("press PlayAgain");
            Assert.StartsWith("Menu | bird 0.00 0.00 shown | cats 3 | camera Start View | Title: ", screen);
            Assert.DoesNotContain("Result: ", screen);
            Assert.Single(targets);
            Assert.InRange(targets[0], 2, 9);
            Assert.Contains($"Target: {targets[0]}", screen);
            // Play Again zeroes the adopted, death and cat death counts, which is why the second
            // round again ends at 2 adopted.
            Assert.Equal(0, ScoreManager.Instance.Followercount + ScoreManager.Instance.DeathCount + ScoreManager.Instance.CatDeathCount);

            StartGameplay();
            Assert.Contains($"Cats adopted: 2/{targets[0]}", PlayToTheEndScreen());
        }

        /// <summary>
        /// Killed is fixed at 4, so only adopted against target decides the text. Equal gives the
        /// one "Play again?". More is too many. Zero wins over being one short, as 0/1 shows. One
        /// short and several short are worded apart, as 2/3 and 2/5 show.
        /// </summary>
        [Theory]
        [InlineData(3, 3, "Nice.", "Play again?")]
        [InlineData(4, 3, "There's too many! We can't fit them all!", "Try again?")]
        [InlineData(0, 1, "Really? Why even bother?", "Try again?")]
        [InlineData(2, 3, "You could've adopted just one more cat...", "Try again?")]
        [InlineData(2, 5, "You could've adopted 3 more cats... Unbelievable.", "Try again?")]
        public void TheResultSetsAdoptedAgainstTarget(int adopted, int target, string result, string playAgain)
        {
            // The screen is set up by hand without a round, and the short wait runs the game once
            // before its text is read.
            Level.EndScreen.gameObject.SetActive(true);
            Level.EndScreen.Setup(4, adopted, target);
            Assert.EndsWith($"Killed: Cats killed: 4 | Adopted Count: Cats adopted: {adopted}/{target} | Result: {result} | Play Again Text: {playAgain}", Run("wait 0.02"));
        }

        /// <summary>
        /// Takes the dialog test's route, with 0.4 s between clicks so that none is ignored, then
        /// answers Yes and clicks through to the End state.
        /// </summary>
        private string PlayToTheEndScreen()
        {
            Run("click 0 40", "wait 8", "click 0 0", "wait 0.4", "click 0 0", "wait 0.4", "click 0 0", "press Yes", "wait 0.4");
            return Run("click 0 0");
        }
    }
}
