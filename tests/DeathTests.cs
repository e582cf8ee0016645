/*
 * Plays a round into the bird's death, then checks the death screen, the explosion that replaces
 * the bird, and what one click on that screen restores.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GARTADOR.Tests
{
    public class DeathTests : LevelTest
    {
        [Fact]
        public void TheBirdExplodesOnDeathAndAClickRespawnsItWithCatsAndTraps()
        {
            StartGameplay();
            // These two walks leave both nearby cats inactive, so the respawn checks below must
            // bring them back.
            Run("click -20 5", "wait 5", "click -25 0", "wait 6");
            Assert.False(Level.Cats[0].gameObject.activeSelf || Level.Cats[1].gameObject.activeSelf);

            var screen = Run("click 20 0", "wait 10.5");
            Assert.StartsWith("Death | bird", screen);
            Assert.Contains("hidden", screen);
            Assert.Contains("Deaths: 1", screen);
            // Single fails if the death spawned no explosion, or more than one, under this clone
            // name.
            var explosion = Object.FindObjectsOfType<ExplodingBodyParts>().Single(e => e.name == "Bird Explosion(Clone)");
            var audio = explosion.GetComponent<AudioSource>();
            Assert.True(audio.isPlaying);
            Assert.NotNull(audio.clip);
            Assert.InRange(audio.pitch, 0.9f, 1.1f);
            var parts = explosion.GetComponentsInChildren<Rigidbody>();
            Assert.Equal(4, parts.Length);
            Assert.All(parts, part => Assert.True(Vector3.Distance(part.transform.position, explosion.transform.position) > 1f));

            screen = Run("click 0 0");
            Assert.StartsWith("Gameplay | bird 0.00 0.00 shown | cats 3 ", screen);
            Assert.True(Level.Bird.IsAlive);
            // The cats, including the two deactivated earlier, are back at their start points
            // within 0.2 on the ground plane.
            AssertNear(8f, 8f, Level.Cats[0].transform.position);
            AssertNear(-8f, 8f, Level.Cats[1].transform.position);
            AssertNear(0f, -45f, Level.Cats[2].transform.position);
            Assert.True(Level.BombModel.activeSelf);
            Assert.False(Level.SpikesAnimator.GetBool("Activated"));
        }
    }
}
