/*
 * Checks player input during gameplay: click-to-walk with its indicator and moving flag, Escape
 * quitting, the Mute button, and that only one Music object survives.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GARTADOR.Tests
{
    public class PlayerTests : LevelTest
    {
        [Fact]
        public void ClickOnTheGroundWalksTheBirdThereAndStops()
        {
            StartGameplay();
            var animator = Level.BirdModel.GetComponent<Animator>();

            // Halfway to a point 10 away after 0.98 s gives a walking speed of about 5 units a
            // second.
            Run("click 0 10", "wait 0.98");
            AssertNear(0f, 5f, Level.Bird.transform.position);
            Assert.True(animator.GetBool("IsMoving"));
            var indicator = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Click Indicator(Clone)");
            Assert.Equal(0.1f, indicator.position.y);
            AssertNear(0f, 10f, indicator.position, 0f);

            Run("wait 1.5");
            AssertNear(0f, 10f, Level.Bird.transform.position, 0.1f);
            Assert.False(animator.GetBool("IsMoving"));

            Run("click 6 10", "wait 1.5");
            AssertNear(6f, 10f, Level.Bird.transform.position, 0.1f);
            // A later click moves the existing indicator rather than spawning another one.
            Assert.Same(indicator, Object.FindObjectsOfType<Transform>().Single(t => t.name == "Click Indicator(Clone)"));
            AssertNear(6f, 10f, indicator.position, 0f);

            // A click at x = 60 does not move the bird at all.
            Run("click 60 10", "wait 1");
            AssertNear(6f, 10f, Level.Bird.transform.position, 0.1f);

            // With the pivot above the ground point the bird keeps its full speed to the end.
            Level.Bird.transform.position = new Vector3(6f, 1f, 10f);
            // At about 5 units a second the 2 units take about 0.4 s, so the bird has arrived and
            // stopped within 0.48 s.
            Run("click 6 12", "wait 0.48");
            AssertNear(6f, 12f, Level.Bird.transform.position, 0.1f);
            Assert.False(animator.GetBool("IsMoving"));
        }

        [Fact]
        public void EscapeQuits()
        {
            StartGameplay();
            // HasQuit starts false, so the true read after the key comes from Escape.
            Assert.False(Application.HasQuit);
            Run("key escape");
            Assert.True(Application.HasQuit);
        }

        [Fact]
        public void MuteTogglesTheMusicAndASecondMusicRemovesItself()
        {
            Run("press Mute");
            Assert.True(Level.MusicSource.mute);
            Run("press Mute");
            Assert.False(Level.MusicSource.mute);

            var first = Music.Instance;
            var second = new GameObject("Music 2");
            second.AddComponent<AudioSource>();
            second.AddComponent<Music>();
            // The new Music object is destroyed at once, which makes Unity-style equality report
            // it as null while the first instance stays in Music.Instance.
            Assert.True(second == null);
            Assert.Same(first, Music.Instance);
            Assert.Same(Level.MusicSource.gameObject, first.gameObject);
        }
    }
}
