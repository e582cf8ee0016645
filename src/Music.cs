/*
 * Keeps a single music player: the first instance claims the static slot and any later one
 * destroys its own object in Awake. Instance logs an error when no player exists, and ToggleMute
 * flips the audio source's mute flag.
 */
using UnityEngine;

namespace GARTADOR
{
    public class Music : MonoBehaviour
    {
        private static Music _instance;
        private AudioSource _audioSource;

        public static Music Instance
        {
            get 
            {
                if( _instance == null) Debug.LogError("You forgot to add Music.prefab to the scene G!!!");
                return _instance;
            }
        }

        private void Awake()
        {
            if(_instance != null) 
            {
                DestroyImmediate(this.gameObject);
                return;
            }
            
            _instance = this;

            _audioSource = GetComponent<AudioSource>();
        }

        public void ToggleMute()
        {
            _audioSource.mute = !_audioSource.mute;
        }
    }
}
