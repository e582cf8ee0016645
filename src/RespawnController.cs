/*
 * Moves the player character to a respawn point, restores its health, then raises
 * OnPlayerRespawned. If no respawn Transform is assigned, the fallback is the position captured in
 * Start. Health is also reset there, so the character begins full.
 */
using System;
using UnityEngine;

namespace GARTADOR
{
    public class RespawnController : MonoBehaviour
    {
        [SerializeField] private PlayerCharacter playerCharacter;
        [SerializeField] private Transform respawnPoint;

        private Vector3 _initialPlayerCharacterPos;

        public Action OnPlayerRespawned;

        void Start()
        {
            playerCharacter.HealthController.Reset();
            _initialPlayerCharacterPos = playerCharacter.transform.position;
        }

        public void RespawnPlayerCharacter()
        {
            playerCharacter.transform.position = GetRespawnPoint();
            playerCharacter.HealthController.Reset();
            OnPlayerRespawned?.Invoke();
        }

        private Vector3 GetRespawnPoint()
        {
            return respawnPoint 
                ? respawnPoint.position 
                : _initialPlayerCharacterPos;
        }
    }
}
