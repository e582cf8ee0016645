/*
 * Tracks counters for player deaths, cat deaths and followers, plus a randomly chosen cat adoption
 * target. Start subscribes to the player's death event and then calls Reset, which picks the
 * target, announces it on GameManager's event bus and zeroes the counters. Each player death
 * pushes the running total to that bus.
 */
using System;
using UnityEngine;

namespace GARTADOR
{
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance;
        
        private int _deathCount;
        public int DeathCount => _deathCount;

       

        private int m_targetCatAdoption;
        public int TargetCatAdoption => m_targetCatAdoption;


        private int _catDeathCount;
        public int CatDeathCount => _catDeathCount;

        private int _followerCount;
        public int Followercount => _followerCount;

        private void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            // The integer overload of Random.Range excludes its upper bound, so the target is 2 to
            // 9.
            m_targetCatAdoption = UnityEngine.Random.Range(2, 10);
            GameManager.instance.EventMessageBus.TargetSet(m_targetCatAdoption);
            _deathCount = 0;
            _followerCount = 0;
            _catDeathCount = 0;
        }
        
        private void Start()
        {
            GameManager.instance.PlayerController.OnCharacterDeath += OnPlayerDeath;
            Reset();
        }

        private void OnDisable()
        {
            GameManager.instance.PlayerController.OnCharacterDeath -= OnPlayerDeath;
        }

        private void OnPlayerDeath()
        {
            _deathCount++;
            GameManager.instance.EventMessageBus.PlayerDeath(_deathCount);
        }

        public void IncrementCatDeathCount()
        {
            _catDeathCount++;
        }

        public void IncreaseFollowerCount()
        {
            _followerCount++;
        }

        public void DecreaseFollowerCount()
        {
            // Decrements stop at zero, so extra decreases leave the count at 0.
            _followerCount = _followerCount > 0 ? _followerCount - 1 : _followerCount;
        }
    }
}
