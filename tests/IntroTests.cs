/*
 * Checks the menu-to-gameplay intro: the states and camera shown, the transposer damping at set
 * moments, and what happens on a press of a button that isn't shown.
 */
using Xunit;

namespace GARTADOR.Tests
{
    public class IntroTests : LevelTest
    {
        [Fact]
        public void ClickInMenuPlaysTheIntroThenGameplay()
        {
            var screen = Run("wait 0.1");
            Assert.StartsWith("Menu", screen);
            Assert.Contains("Title: ", screen);

            screen = Run("click 0 0");
            Assert.StartsWith("Intro", screen);
            Assert.DoesNotContain("Title: ", screen);
            Assert.Contains("camera Start View", screen);

            // Clicks during the intro do not move the bird.
            Assert.Contains("bird 0.00 0.00", Run("click 0 10"));
            Assert.Contains("camera Bird", Run("wait 1"));
            // The damping is sampled at three times: X near 5 after 1 s, Z near 3 after 3.5 s, and
            // Y exactly 1 once gameplay begins, 6.1 s after the menu click.
            Assert.InRange(Level.Transposer.m_XDamping, 4.8f, 5f);

            Run("wait 2.5");
            Assert.InRange(Level.Transposer.m_ZDamping, 2.8f, 3.2f);

            screen = Run("wait 2.6");
            Assert.StartsWith("Gameplay", screen);
            Assert.Contains("bird 0.00 0.00", screen);
            Assert.Equal(1f, Level.Transposer.m_YDamping);
        }

        [Fact]
        public void PressingAButtonThatIsNotShownSaysSoAndPlayGoesOn()
        {
            // A missing button gives a message ahead of the screen rather than an error, and the
            // menu still takes the next click.
            var screen = Run("press Yes");
            Assert.StartsWith("Yes is not on screen.", screen);
            Assert.Contains("Menu | bird 0.00 0.00", screen);
            Assert.StartsWith("Intro", Run("click 0 0"));
        }
    }
}
