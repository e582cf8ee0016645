/*
 * Tracks a character's hit points, set to the stats' base health on Start and on every Reset,
 * which also raises OnAlive. TakeDamage lowers health, shows blood for positive damage, reports
 * the damage and remaining health, and raises OnDeath when health reaches zero or below.
 */
using System;
using GARTADOR;
using UnityEngine;

namespace GARTADOR
{
    public class HealthController : MonoBehaviour
    {
        [SerializeField] private CharacterStats characterStats;

        public System.Action OnDeath;
        public System.Action<int, int> OnDamage;
        public System.Action OnAlive;

        private int _currentHealth = 0;
        public bool IsAlive => _currentHealth > 0;

        void Start()
        {
            Reset();
        }

        private void DoDeath()
        {
            OnDeath?.Invoke();
        }

        public void TakeDamage(int damage)
        {
            // Damage to a dead character is ignored, so OnDeath fires once per life until Reset.
            if (_currentHealth <= 0)
            {
                return;
            }

            _currentHealth -= damage;

            if (damage > 0 && BloodManager.Instance)
            {
                BloodManager.Instance.SpawnBloodFX(this.transform.position);
            }

            OnDamage?.Invoke(damage, _currentHealth);

            if (_currentHealth <= 0)
            {
                DoDeath();
            }
        }

        [ContextMenu("Kill")]
        public void Kill()
        {
            TakeDamage(_currentHealth);
        }

        public void Reset()
        {
            _currentHealth = characterStats.BaseHealth;
            OnAlive?.Invoke();
        }
    }
}
