// Stand-in for Unity's player loop, scene loading, Time, Input, Application and Debug: not Unity.
// The host (the start in example/, or a test) loads a level, sets the input and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float fixedTime { get; internal set; }

        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) => s_down.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => s_up.Contains(KeyCode.Mouse0 + button);

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

        /// <summary>
        /// For the host: the key or mouse button goes down in the next frame.
        /// </summary>
        public static void Press(KeyCode key) => s_down.Add(key);

        /// <summary>
        /// For the host: the key or mouse button comes up in the next frame.
        /// </summary>
        public static void Release(KeyCode key) => s_up.Add(key);

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// For the host: Quit has been called since the level was loaded.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        public static void Quit()
        {
            HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Engine
    {
        /// <summary>
        /// Runs one frame: pending Starts, the physics steps of 0.02 s that fit, Update, then
        /// animators and particle systems.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            var frameTime = Time.time + deltaTime;
            ForEachBehaviour(null);
            while (Time.fixedTime + Time.fixedDeltaTime <= frameTime + 1e-4f)
            {
                Time.time = Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.time = frameTime;
            Time.deltaTime = deltaTime;
            ForEachBehaviour("Update");
            foreach (var animator in Object.FindObjectsOfType<Animator>())
            {
                animator.Advance(deltaTime);
            }
            foreach (var particleSystem in Object.FindObjectsOfType<ParticleSystem>())
            {
                particleSystem.Advance(deltaTime);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Sends the message to each enabled behaviour of an active object, after its Start if it
        /// has not started yet.
        /// </summary>
        private static void ForEachBehaviour(string message)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour._started)
                {
                    behaviour._started = true;
                    behaviour.Send("Start");
                }
                if (message != null && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send(message);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys what the last level left, lets build make the new one, then wakes it: every
        /// Awake and OnEnable of the level before any Start.
        /// </summary>
        public static void LoadScene(Action build)
        {
            GameObject.s_all.Where(o => o.transform.parent == null).ToList().ForEach(Object.DestroyImmediate);
            Time.time = Time.fixedTime = Time.deltaTime = 0f;
            Application.HasQuit = false;
            Input.EndFrame();
            GameObject.s_loading = true;
            try
            {
                build();
            }
            finally
            {
                GameObject.s_loading = false;
            }
            foreach (var root in GameObject.s_all.Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                root.Propagate(true);
            }
        }
    }
}
