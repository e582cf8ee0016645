/*
 * Shows the menu canvas in the Menu game state and hides it in Intro, Gameplay, Death and End,
 * applying the current state at Start and following every later change until destroyed.
 */
using GARTADOR;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARTADOR
{
    public class MenuTextController : MonoBehaviour
    {
        [SerializeField] private GameObject canvas;
        
        void Start()
        {
            OnGameStateChanged(GameManager.instance.CurrentState);
            GameManager.instance.OnStateChanged += OnGameStateChanged;
        }

        private void OnGameStateChanged(GameState newState)
        {
            // States not listed, such as Dialog, leave the canvas as it was.
            switch (newState)
            {
                case GameState.Menu:
                    canvas.SetActive(true);
                    break;
                case GameState.Intro:
                case GameState.Gameplay:
                case GameState.Death:
                case GameState.End:
                    canvas.SetActive(false);
                    break;
            }
        }

        private void OnDestroy()
        {
            GameManager.instance.OnStateChanged -= OnGameStateChanged;
        }
    }
}
