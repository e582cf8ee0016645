using GARTADOR.Example;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its world in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARTADOR.Tests
{
    /// <summary>
    /// A new level for each test, played through the start's own commands.
    /// </summary>
    public abstract class LevelTest
    {
        protected readonly Level Level = Level.Load();
        private readonly GameConsole _console;

        protected LevelTest()
        {
            _console = new GameConsole(Level);
        }

        /// <summary>
        /// Runs the commands in turn and returns the screen after the last.
        /// </summary>
        protected string Run(params string[] commands)
        {
            var screen = "";
            foreach (var command in commands)
            {
                screen = _console.Run(command);
            }
            return screen;
        }

        /// <summary>
        /// Clicks through the menu and waits out the intro.
        /// </summary>
        protected void StartGameplay()
        {
            Assert.StartsWith("Gameplay", Run("wait 0.1", "click 0 0", "wait 6.1"));
        }

        protected static void AssertNear(float x, float z, Vector3 position, float tolerance = 0.2f)
        {
            Assert.True(Utils.DistanceXZ(new Vector3(x, 0f, z), position) <= tolerance, $"expected about ({x}, {z}), was {position}");
        }
    }
}
