/*
 * Turns a spawned prefab into a burst of parts: on Start every rigidbody on this object or its
 * children gets an explosion force from this object's position, and a randomly chosen death clip
 * plays with its pitch varied by up to 0.1 either way.
 */
using UnityEngine;

namespace GARTADOR
{
    public class ExplodingBodyParts : MonoBehaviour
    {
        [SerializeField] private AudioClip[] _deathAudio;
        [SerializeField] private float _explosionForce = 10f;
        [SerializeField] private float _explosionRadius = 5f;

        private AudioSource _audioPlayer;

        private void Awake()
        {
            _audioPlayer = GetComponent<AudioSource>();
        }

        void Start()
        {
            var bodyParts = transform.GetComponentsInChildren<Rigidbody>();
            foreach (var bodyPart in bodyParts)
            {
                bodyPart.AddExplosionForce(_explosionForce, transform.position, _explosionRadius);
            }

            var randomAudio = _deathAudio[Random.Range(0, _deathAudio.Length)];
            _audioPlayer.clip = randomAudio;
            _audioPlayer.pitch = 1f + Random.Range(-0.1f, 0.1f);
            _audioPlayer.Play();
        }

    }
}
