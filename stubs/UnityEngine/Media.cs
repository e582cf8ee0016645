// Stand-in for Unity's Camera, Animator, ParticleSystem, AudioSource and AudioClip: not Unity.
// Nothing is drawn or heard; the camera looks straight down, one screen unit to one world unit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        /// <summary>
        /// A ray straight down from the camera's height over the world point (x, y of the screen
        /// point as world x, z).
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.up * -1f);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly List<(int id, bool value, float delay, string message)> _events = new List<(int, bool, float, string)>();
        private readonly List<(float due, int id, string message)> _pending = new List<(float, int, string)>();
        private float _time;

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetBool(int id, bool value)
        {
            _bools.TryGetValue(id, out var old);
            _bools[id] = value;
            if (old == value)
            {
                return;
            }
            _pending.RemoveAll(p => p.id == id);
            foreach (var e in _events.Where(e => e.id == id && e.value == value))
            {
                _pending.Add((_time + e.delay, id, e.message));
            }
        }

        /// <summary>
        /// For the host.
        /// </summary>
        public bool GetBool(string name) => _bools.TryGetValue(StringToHash(name), out var value) && value;

        /// <summary>
        /// For the host, as an animation event: when the bool parameter turns to value, the
        /// message goes to the object's behaviours delay seconds later.
        /// </summary>
        public void AddEvent(string parameter, bool value, float delay, string message)
        {
            _events.Add((StringToHash(parameter), value, delay, message));
        }

        internal void Advance(float deltaTime)
        {
            _time += deltaTime;
            foreach (var due in _pending.Where(p => p.due <= _time + 1e-4f).ToList())
            {
                _pending.Remove(due);
                gameObject.Broadcast(due.message);
            }
        }
    }

    public class ParticleSystem : Component
    {
        private float _elapsed;

        /// <summary>
        /// For the host: seconds from Play to the stop.
        /// </summary>
        public float duration { get; set; } = 5f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            _elapsed = 0f;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying || (_elapsed += deltaTime) < duration - 1e-4f)
            {
                return;
            }
            isPlaying = false;
            gameObject.Broadcast("OnParticleSystemStopped");
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float pitch { get; set; } = 1f;

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// A blank placeholder: no sound.
    /// </summary>
    public class AudioClip : Object
    {
    }
}
