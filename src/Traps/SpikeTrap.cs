/*
 * A spike trap that activates when a HealthController enters its trigger while traps are enabled,
 * runs its animation for a set duration, then deactivates. Damage happens only between the raised
 * and lowered callbacks. Raising deals initial damage to each tracked target, then each frame
 * advances every target's SpikeDamageTracker. Targets are tracked by instance ID from trigger
 * enter to exit, and deactivation drops all trackers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace GARTADOR.Traps
{
    public class SpikeTrap : TrapBase
    {
        [SerializeField] private float duration = 3f;
        [SerializeField] private int tickDamage = 25;
        [SerializeField] private int initialDamage = 50;
        [SerializeField] private float damageTickTime = 0.5f;

        /// <summary>
        /// Hashing the parameter name once avoids a string lookup every time the Activated bool is
        /// set.
        /// </summary>
        private static readonly int Activated = Animator.StringToHash("Activated");

        private Dictionary<int, SpikeDamageTracker> _damageTrackers = new Dictionary<int, SpikeDamageTracker>();

        [FormerlySerializedAs("audio")]
        [SerializeField] private AudioSource spikesAudio;
        [SerializeField] private Animator animator;

        private float _currentTime;
        private bool _canDamage = false;
        
        public override void ResetTrap()
        {
            DeactivateTrap();
        }

        private void ActivateTrap()
        {
            animator.SetBool(Activated, true);
            _currentTime = 0f;
            _isActive = true;
            PlaySpikesAudio();
        }

        private void DeactivateTrap()
        {
            animator.SetBool(Activated, false);
            _canDamage = false;
            _isActive = false;
            _currentTime = 0f;
            _damageTrackers.Clear();
        }

        private void OnSpikesAnimationRaised()
        {
            _canDamage = true;
            DoInitialDamage();
        }

        private void OnSpikesAnimationLowered()
        {
            _canDamage = false;
        }
        
        private void DoInitialDamage()
        {
            if (!AreTrapsEnabled())
            {
                return;
            }

            foreach (var KVP in _damageTrackers)
            {
                KVP.Value.DoInitialDamage();
            }
        }

        private void Update()
        {
            if (_isActive)
            {
                _currentTime += Time.deltaTime;
                
                // With a duration of 3, the trap deactivates on the first frame where the
                // accumulated time reaches 3 s, clearing trackers even for targets still inside.
                if (_currentTime >= duration)
                {
                    DeactivateTrap();
                }
            }

            // If traps become disabled mid-activation, the tracker countdowns pause rather than
            // reset.
            if (_canDamage && AreTrapsEnabled())
            {
                foreach (var KVP in _damageTrackers)
                {
                    KVP.Value.DoUpdate(Time.deltaTime);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // A tracker is added even while traps are disabled, so that target is hit if the trap
            // activates later.
            if (other.TryGetComponent<HealthController>(out var healthController))
            {
                AddDamageTracker(healthController);
                
                if (AreTrapsEnabled() && !_isActive)
                {
                    ActivateTrap();
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent<HealthController>(out var healthController))
            {
                // Removing an unknown ID does nothing, so exits by untracked objects are harmless.
                _damageTrackers.Remove(healthController.GetInstanceID());
            }
        }

        private void AddDamageTracker(HealthController healthController)
        {
            var tracker = new SpikeDamageTracker(healthController, damageTickTime, tickDamage, initialDamage);
            _damageTrackers.Add(healthController.GetInstanceID(), tracker);
        }

        private void PlaySpikesAudio()
        {
            spikesAudio.pitch = 1 + Random.Range(-0.1f, 0.1f);
            spikesAudio.Play();
        }
    }
}
