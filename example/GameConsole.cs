using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GARTADOR.Example
{
    /// <summary>
    /// Does the engine's part for a loaded level: turns typed commands into input and frames of
    /// 0.02 s, and tells what the screen shows.
    /// </summary>
    public sealed class GameConsole
    {
        public const float FrameTime = 0.02f;

        private readonly Level _level;

        public GameConsole(Level level)
        {
            _level = level;
        }

        /// <summary>
        /// Runs one command (click X Z, wait S, press NAME, key escape) and returns what the screen
        /// then shows, after a line of its own for a command that could not be done.
        /// </summary>
        public string Run(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var name = string.Join(" ", words.Skip(1));
            var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
            switch (words.FirstOrDefault())
            {
                case "click" when numbers.Length == 2 && !numbers.Any(float.IsNaN):
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0f);
                    Input.Press(KeyCode.Mouse0);
                    Engine.RunFrame(FrameTime);
                    Input.Release(KeyCode.Mouse0);
                    Engine.RunFrame(FrameTime);
                    break;
                case "wait" when numbers.Length == 1 && numbers[0] >= 0f:
                    for (var frames = Math.Round(numbers[0] / FrameTime); frames > 0; frames--)
                    {
                        Engine.RunFrame(FrameTime);
                    }
                    break;
                case "press" when name.Length > 0:
                    // A frame first, so that a button just shown has started, as it has once drawn.
                    Engine.RunFrame(FrameTime);
                    var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
                    if (button == null)
                    {
                        return $"{name} is not on screen.{Environment.NewLine}{Screen()}";
                    }
                    button.onClick.Invoke();
                    Engine.RunFrame(FrameTime);
                    break;
                case "key" when name == "escape":
                    Input.Press(KeyCode.Escape);
                    Engine.RunFrame(FrameTime);
                    break;
                default:
                    return $"Unknown command: {command} (click X Z, wait S, press NAME, key escape){Environment.NewLine}{Screen()}";
            }
            return Screen();
        }

        /// <summary>
        /// The game state, the bird, the active cats, the camera's target and each text shown.
        /// </summary>
        public string Screen()
        {
            var bird = _level.Bird.transform.position;
            var parts = new List<string>
            {
                GameManager.instance.CurrentState.ToString(),
                string.Format(CultureInfo.InvariantCulture, "bird {0:F2} {1:F2} {2}", bird.x, bird.z, _level.BirdModel.activeSelf ? "shown" : "hidden"),
                $"cats {UnityEngine.Object.FindObjectsOfType<CatBehavior>().Length}",
                $"camera {(_level.VirtualCamera.Follow ? _level.VirtualCamera.Follow.name : "none")}",
            };
            parts.AddRange(UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => $"{t.name}: {t.text}"));
            return string.Join(" | ", parts);
        }
    }
}
