using GARTADOR.Cat;
using UnityEngine;

namespace GARTADOR
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        [SerializeField] private GameState defaultState = GameState.Menu;
        [SerializeField] private RespawnController respawnController;
        [SerializeField] private PlayerController playerController;
        [SerializeField] private DialogController dialogController;
        [SerializeField] private GameEventMessageBus m_EventBus;
        [SerializeField] private EndPointController endPoint;
        [SerializeField] private EndScreenController endScreenController;

        public System.Action<GameState> OnStateChanged;
        
        private GameState _currentState;
        public GameState CurrentState => _currentState;
        public RespawnController RespawnController => respawnController;
        public PlayerController PlayerController => playerController;
        public GameEventMessageBus EventMessageBus => m_EventBus;

        private void Awake()
        {
            instance = this;
            SetState(defaultState);
        }

        private void Start()
        {
            playerController.OnCharacterDeath += OnPlayerCharacterDeath;

            if (endPoint)
            {
                endPoint.OnPlayerCharacterEntered += OnPlayerCharacterEnteredEndPoint;
            }
        }

        private void OnPlayerCharacterEnteredEndPoint()
        {
            // When the player escapes, we force the Dialog state.
            SetState(GameState.Dialog);
        }

        private void OnPlayerCharacterDeath()
        {
            SetState(GameState.Death);
        }

        public void SetState(GameState newState)
        {
            if (_currentState == newState)
            {
                return;
            }

            OnExitState(_currentState);
            _currentState = newState;

            // Quick hack instant respawn.
            if (_currentState == GameState.Respawn)
            {
                respawnController.RespawnPlayerCharacter();
                if (CatManager.Instance)
                {
                    CatManager.Instance.ResetAllCats();
                }
                // respawn is immediate - immediately switch to gameplay
                SetState(GameState.Gameplay);
                return;
            }
            else if (_currentState == GameState.Dialog)
            {
                dialogController.gameObject.SetActive(true);
                dialogController.Reset();
                dialogController.OnDialogEnded += OnDialogEnded;
            }
            else if (_currentState == GameState.End)
            {
                OnGameEndState();
            }
            
            OnStateChanged?.Invoke(_currentState);
        }

        private void OnGameEndState()
        {
            if (!endScreenController)
            {
                return;
            }
            
            endScreenController.gameObject.SetActive(true);
            var scoreManager = ScoreManager.Instance;
            endScreenController.Setup(scoreManager.CatDeathCount, scoreManager.Followercount, scoreManager.TargetCatAdoption);
            endScreenController.OnPlayAgainPressed += OnPlayAgainPressed;
        }

        private void OnPlayAgainPressed()
        {
            RestartGame();
        }

        private void RestartGame()
        {
            SetState(GameState.Menu);
            respawnController.RespawnPlayerCharacter();
            if (CatManager.Instance)
            {
                CatManager.Instance.ResetAllCats();
            }
            ScoreManager.Instance.Reset();
        }

        private void OnDialogEnded()
        {
            SetState(GameState.End);
        }

        private void OnExitState(GameState state)
        {
            if (state == GameState.Dialog)
            {
                if (dialogController)
                {
                    dialogController.gameObject.SetActive(false);
                    dialogController.OnDialogEnded -= OnDialogEnded;
                }
            }
            else if (state == GameState.End)
            {
                if (endScreenController)
                {
                    endScreenController.OnPlayAgainPressed -= OnPlayAgainPressed;
                }
            }
        }

#if UNITY_EDITOR
        [ContextMenu("Force Dialog State")]
        private void ForceDialogState()
        {
            SetState(GameState.Dialog);
        }
#endif
    }
}
