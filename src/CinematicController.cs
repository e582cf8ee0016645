/*
 * Drives the virtual camera's follow target and damping from the game state: Intro follows the
 * initial transform for transitionDelayInSeconds, then the camera follows the main character while
 * the pan blends the transposer damping from panFollowDamping to gameplayFollowDamping over
 * panDuration. When the pan completes it sets the game state to Gameplay, and the resulting state
 * change applies the gameplay damping directly. Start applies the current game state before
 * subscribing to later changes, and OnDestroy unsubscribes.
 */
using Cinemachine;
using UnityEngine;
using GARTADOR;

namespace GARTADOR
{
    public class CinematicController : MonoBehaviour
    {
        [SerializeField] Transform mainCharacterTransform;
        [SerializeField] Transform initialFollowTransform;
        [SerializeField] CinemachineVirtualCamera mainVirtualCam;
        [SerializeField] Vector3 gameplayFollowDamping;
        [SerializeField] Vector3 panFollowDamping;
        [SerializeField] float transitionDelayInSeconds = 1.0f;
        [SerializeField] float panDuration = 5.0f;
        
        private float _currentTime = 0;
        /// <summary>
        /// Starting as Menu means a Menu game state at Start hits the early return in SetState and
        /// runs no entry step.
        /// </summary>
        private CinematicState _currentState = CinematicState.Menu;
        private CinemachineTransposer _cameraTransposer;

        private void Start()
        {
            _cameraTransposer = mainVirtualCam.GetCinemachineComponent<CinemachineTransposer>(); 

            OnGameStateChanged(GameManager.instance.CurrentState);
            GameManager.instance.OnStateChanged += OnGameStateChanged;
        }

        /// <summary>
        /// Game states other than Menu, Intro and Gameplay leave the camera state unchanged.
        /// </summary>
        private void OnGameStateChanged(GameState newState)
        {
            if (newState == GameState.Menu)
            {
                SetState(CinematicState.Menu);
            }
            else if (newState == GameState.Intro)
            {
                SetState(CinematicState.PreStartDelay);
            } 
            else if (newState == GameState.Gameplay)
            {
                SetState(CinematicState.MainGameplay);
            }
        }

        private void SetState(CinematicState newState) 
        {
            // Re-entering the current state is ignored, so it does not restart the delay or pan
            // timer.
            if (_currentState == newState)
            {
                return;
            }

            _currentState = newState;

            switch (_currentState)
            {
                case CinematicState.Menu:
                    OnMenuState();
                    break;
                case CinematicState.PreStartDelay:
                    OnPreStartDelayState();
                    break;
                 case CinematicState.PanToPlayer:
                    OnPanToPlayerState();
                    break;
                case CinematicState.MainGameplay:
                    OnMainGameplayState();
                    break;
            }
        }

        private void OnMainGameplayState()
        {
            mainVirtualCam.Follow = mainCharacterTransform;
            _cameraTransposer.m_XDamping = gameplayFollowDamping.x;
            _cameraTransposer.m_YDamping = gameplayFollowDamping.y;
            _cameraTransposer.m_ZDamping = gameplayFollowDamping.z;
        }

        private void Update()
        {
            switch (_currentState)
            {
                case CinematicState.PreStartDelay:
                    UpdatePreStartDelayState();
                    break;
                case CinematicState.PanToPlayer:
                    UpdatePanToPlayerState();
                    break;
            }
        }

        private void OnMenuState()
        {
            mainVirtualCam.Follow = initialFollowTransform;
        }

        private void OnPreStartDelayState()
        {
            // The shared timer restarts on entering each timed state, since the pan step reuses
            // it.
            _currentTime = 0;
            mainVirtualCam.Follow = initialFollowTransform;
        }

        private void UpdatePreStartDelayState()
        {
            _currentTime += Time.deltaTime;

            if (_currentTime >= transitionDelayInSeconds)
            {
                SetState(CinematicState.PanToPlayer);
            }
        }

        private void OnPanToPlayerState()
        {
            _currentTime = 0;
            mainVirtualCam.Follow = mainCharacterTransform;
        }

        private void UpdatePanToPlayerState()
        {
            _currentTime += Time.deltaTime;
            var percentage = _currentTime / panDuration;

            // Setting Gameplay calls back into OnGameStateChanged and switches to MainGameplay;
            // the blend below still runs once in this frame.
            if (percentage >= 1)
            {
                GameManager.instance.SetState(GameState.Gameplay);
            }
            
            // Lerp clamps the fraction to 1, so a frame past the end lands exactly on the gameplay
            // damping; with a 5 second pan, 2.5 seconds in gives the midpoint of both vectors.
            var damp = Vector3.Lerp(panFollowDamping, gameplayFollowDamping, percentage);

            if (_cameraTransposer)
            {
                _cameraTransposer.m_XDamping = damp.x;
                _cameraTransposer.m_YDamping = damp.y;
                _cameraTransposer.m_ZDamping = damp.z;
            }
        }

        private void OnDestroy()
        {
            GameManager.instance.OnStateChanged -= OnGameStateChanged;
        }
    }
}
