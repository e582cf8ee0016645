/*
 * Plays the required ParticleSystem as a blood effect and hands this instance to OnFinished once
 * the system stops.
 */
using System;
using UnityEngine;

namespace GARTADOR
{
    [RequireComponent(typeof(ParticleSystem))]
    public class BloodEffectsController: MonoBehaviour
    {
        public Action<BloodEffectsController> OnFinished;
        
        private ParticleSystem _particleSystem;

        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        public void Play()
        {
            _particleSystem.Play();
        }

        /// <summary>
        /// Unity calls this only when the particle system's stop action is Callback.
        /// </summary>
        private void OnParticleSystemStopped()
        {
            OnFinished?.Invoke(this);
        }
    }
}
