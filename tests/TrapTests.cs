/*
 * Scripted level tests that drive play through Run, which takes "click" and "wait" commands and
 * returns a screen text starting with the state name. The first test checks that the spikes rise
 * only during Gameplay and then hurt the bird until it dies. The second checks that cats set off
 * the bomb once and that the blast kills them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GARTADOR.Tests
{
    public class TrapTests : LevelTest
    {
        [Fact]
        public void SpikesRiseUnderTheBirdInGameplayAndHurtItUntilItDies()
        {
            // Each hit records the game time, the damage and the only BloodEffectsController
            // present at that moment, since Single throws if there are none or several.
            var hits = new List<(float time, int damage, BloodEffectsController blood)>();
            Level.Bird.HealthController.OnDamage += (damage, health) =>
                hits.Add((Time.time, damage, Object.FindObjectsOfType<BloodEffectsController>().Single()));

            // Outside Gameplay the spikes stay down.
            Level.Bird.transform.position = new Vector3(20f, 0f, 0f);
            Run("wait 1");
            Assert.False(Level.SpikesAnimator.GetBool("Activated"));
            Level.Bird.transform.position = Vector3.zero;

            StartGameplay();
            Run("click 20 0", "wait 3.5");
            Assert.True(Level.SpikesAnimator.GetBool("Activated"));
            var raised = Time.time;
            Assert.Empty(hits);

            Assert.StartsWith("Death", Run("wait 1.5"));
            // The first contact does 50 damage, then 25 every half second, and the bird dies
            // within the 1.5 s wait.
            Assert.Equal(new[] { 50, 25, 25 }, hits.Select(h => h.damage));
            Assert.InRange(hits[0].time - raised, 0.1f, 0.25f);
            Assert.InRange(hits[1].time - hits[0].time, 0.48f, 0.52f);
            Assert.InRange(hits[2].time - hits[1].time, 0.48f, 0.52f);
            // The first and last hits see the same blood controller instance.
            Assert.Same(hits[0].blood, hits[2].blood);

            Run("wait 2");
            Assert.False(Level.SpikesAnimator.GetBool("Activated"));
        }

        [Fact]
        public void ACatSetsOffTheBombOnceAndTheBlastKillsTheCatsInRange()
        {
            var catDeaths = new List<int>();
            GameManager.instance.EventMessageBus.OnCatDeath += catDeaths.Add;
            // Cat 3 roams at random and now and then comes near enough to follow; kept out, only cats 1 and 2 walk the bomb.
            Level.Cats[2].gameObject.SetActive(false);
            StartGameplay();

            var screen = Run("click -20 5", "wait 5", "click -25 0", "wait 6");
            Assert.Contains("cats 0 ", screen);
            Assert.Contains("Adopted: 0", screen);
            Assert.False(Level.BombModel.activeSelf);
            Assert.True(Level.BombParticles.isPlaying);
            Assert.True(Level.BombAudio.isPlaying);
            Assert.Equal(2, ScoreManager.Instance.CatDeathCount);
            Assert.Equal(new[] { 1, 2 }, catDeaths);

            // Clicking at the bomb site again leaves the bird alive in Gameplay, so the spent bomb
            // does not fire a second time.
            Assert.StartsWith("Gameplay", Run("click -20 0", "wait 2"));
            Assert.True(Level.Bird.IsAlive);
        }
    }
}
