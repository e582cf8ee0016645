/*
 * Turns left mouse clicks into actions chosen by the current game state. In the menu a click
 * starts the intro. During gameplay a click raycasts against the ground layers and sends a living
 * character to the hit point. After death a click requests a respawn. When no GameManager exists,
 * every click is treated as gameplay, and Escape quits the application.
 */
using System;
using UnityEngine;

namespace GARTADOR
{
    public class PlayerController : MonoBehaviour
    {
        public static PlayerController Instance;

        [SerializeField] private LayerMask groundLayerMask;
        [SerializeField] private PlayerCharacter playerCharacter;

        [SerializeField] private GameObject clickIndicatorPrefab;

        private Camera _mainCamera;

        public PlayerCharacter Character => playerCharacter;

        /// <summary>
        /// Relays the character's HealthController death event, so listeners subscribe here instead
        /// of on the character.
        /// </summary>
        public Action OnCharacterDeath;

        /// <summary>
        /// Created on the first valid click, then only moved on later clicks, never recreated.
        /// </summary>
        private GameObject m_TargetIndicator;

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Cached once in Start, which Unity runs before the first Update, so the raycast in
            // OnClickGameplay always has a camera reference.
            _mainCamera = Camera.main;
            InitCharacter();
        }

        private void InitCharacter()
        {
            playerCharacter.HealthController.OnDeath += OnPlayerCharacterDeath;
        }

        private void OnPlayerCharacterDeath()
        {
            OnCharacterDeath?.Invoke();
        }

        private void OnClickLocation(Vector3 location)
        {
            if (playerCharacter.IsAlive)
            {
                playerCharacter.StartMoveTo(location);
                SpawnClickIndicator(location);
                // The indicator takes the clicked X and Z but a fixed Y of 0.1, whatever height
                // the ray hit.
                m_TargetIndicator.transform.position = new Vector3(location.x, 0.1f, location.z);
            }
        }

        private void OnClick()
        {
            if (!GameManager.instance)
            {
                OnClickGameplay();
                return;
            }
            
            // Clicks in any state other than Menu, Gameplay or Death are ignored.
            switch (GameManager.instance.CurrentState)
            {
                case GameState.Menu:
                    OnClickMenu();
                    break;
                case GameState.Gameplay:
                    OnClickGameplay();
                    break;
                case GameState.Death:
                    OnClickDeath();
                    break;
            }
        }

        private void QuitGame()
        {
            Application.Quit();
        }

        private void OnClickMenu()
        {
            GameManager.instance.SetState(GameState.Intro);
        }

        private void OnClickGameplay()
        {
            if (Physics.Raycast(_mainCamera.ScreenPointToRay(Input.mousePosition), out var hit, Mathf.Infinity, groundLayerMask))
            {
                OnClickLocation(hit.point);
            }
        }

        private void OnClickDeath()
        {
            GameManager.instance.SetState(GameState.Respawn);
        }

        private void SpawnClickIndicator(Vector3 location)
        {
            if (m_TargetIndicator)
            {
                return;    
            }
            m_TargetIndicator = Instantiate(clickIndicatorPrefab, new Vector3(location.x, 0.1f, location.z), Quaternion.identity);
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnClick();
            }
            
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                QuitGame();
            }
        }

        private void OnDestroy()
        {
            // Unity's null check skips unsubscribing when the character has already been destroyed
            // during teardown.
            if (playerCharacter)
            {
                playerCharacter.HealthController.OnDeath -= OnPlayerCharacterDeath;
            }
        }
    }
}
