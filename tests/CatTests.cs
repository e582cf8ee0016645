using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GARTADOR.Tests
{
    public class CatTests : LevelTest
    {
        [Fact]
        public void CatsInRangeFollowSlowlyNearTheBirdAndFallBackWhenItWalksAway()
        {
            var cat1 = Level.Cats[0].transform;
            var cat3 = Level.Cats[2].transform;
            Run("wait 0.02");
            var before = cat1.position;
            Run("wait 0.02");
            // 11.3 from the bird, inside the slow radius of 15: 4 * 11.3 / 15 units a second.
            Assert.InRange(Vector3.Distance(before, cat1.position) / 0.02f, 2.8f, 3.2f);

            Assert.Contains("Adopted: 2", Run("wait 5"));
            Assert.InRange(Vector3.Distance(cat1.position, Level.Bird.transform.position), 4.8f, 5f);
            Assert.InRange(Vector3.Distance(Level.Cats[1].transform.position, Level.Bird.transform.position), 4.8f, 5f);
            // Cat 3 roams: up to 20 to its first point, then a few steps toward the one it picks at 5 s.
            Assert.InRange(Vector3.Distance(cat3.position, new Vector3(0f, 0f, -45f)), 0.01f, 20.5f);

            var followers = new List<int>();
            GameManager.instance.EventMessageBus.OnCatAdopted += followers.Add;
            StartGameplay();
            Run("click -45 45", "wait 12");
            Assert.Contains(1, followers);
            Assert.Contains(0, followers);
            Assert.All(followers, count => Assert.True(count >= 0));
        }
    }
}
