/*
 * A single-use trap that explodes when an object with a HealthController enters its trigger while
 * traps are enabled. The explosion hides the model, plays particles and a sound, and deals fixed
 * damage to every HealthController collider inside the radius, including the one that set it off.
 * ResetTrap re-arms the trap and shows the model again.
 */
using UnityEngine;

namespace GARTADOR.Traps
{
    public class BombTrap : TrapBase
    {
        [SerializeField] private float explosionRadius = 4f;
        [SerializeField] private int damage = 100;

        [SerializeField] private AudioSource audioFx;

        [SerializeField] private ParticleSystem explosionFx;
        
        [SerializeField] 
        private GameObject model;

        protected override void Start()
        {
            base.Start();
            
            ResetTrap();
        }

        public override void ResetTrap()
        {
            _isActive = true;
            model.SetActive(true);
        }

        private void DoExplode()
        {
            if (_isActive)
            {
                model.SetActive(false);
                explosionFx.Play();
                // _isActive stays false until ResetTrap, so later trigger entries no longer
                // explode the bomb.
                _isActive = false;
                DamageBitchesInsideRadius();
                PlayBombAudio();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!AreTrapsEnabled())
            {
                return;
            }
            
            if (_isActive && other.TryGetComponent<HealthController>(out var healthController))
            {
                DoExplode();
            }
        }

        private void DamageBitchesInsideRadius()
        {
            var colliders = Physics.OverlapSphere(transform.position, explosionRadius);

            foreach (var hitCollider in colliders)
            {
                if (hitCollider.gameObject.TryGetComponent<HealthController>(out var healthController))
                {
                    healthController.TakeDamage(damage);
                }
            }
        }

        private void PlayBombAudio()
        {
            // The pitch falls between 0.9 and 1.1, so repeated explosions sound slightly
            // different.
            audioFx.pitch = 1 + Random.Range(-0.1f, 0.1f);
            audioFx.Play();
        }
    }
}
