/*
 * Enables traps only while the game is in the Gameplay state, and resets every registered trap
 * each time that state is entered. Traps register themselves from their own Start and read
 * AreTrapsEnabled through TrapBase.
 */
using System.Collections.Generic;
using GARTADOR.Traps;
using UnityEngine;

namespace GARTADOR
{
    public class TrapManager : MonoBehaviour
    {
        public static TrapManager instance;

        private bool _areTrapsEnabled;
        public bool AreTrapsEnabled => _areTrapsEnabled;

        private void Awake()
        {
            instance = this;
        }
        
        private Dictionary<int, TrapBase> _allTraps = new Dictionary<int, TrapBase>();
        
        void Start()
        {
            //Set Initial State
            OnGameStateChanged(GameManager.instance.CurrentState);
            // The current state is applied before subscribing, so a game already in Gameplay when
            // this starts still enables and resets the traps.
            GameManager.instance.OnStateChanged += OnGameStateChanged;
        }

        private void OnGameStateChanged(GameState state)
        {
            switch (state)
            {
                case GameState.Gameplay:
                    _areTrapsEnabled = true;
                    ResetAllTraps();
                    break;
                default:
                    _areTrapsEnabled = false;
                    break;
            }
        }

        private void ResetAllTraps()
        {
            // Reset triggered traps and damage related variable for active traps
            foreach (var KVP in _allTraps)
            {
                KVP.Value.ResetTrap();
            }
        }

        public void RegisterTrap(TrapBase trap)
        {
            // Keyed by GetHashCode, so registering the same trap twice makes Add throw.
            _allTraps.Add(trap.GetHashCode(), trap);
        }

        private void OnDestroy()
        {
            GameManager.instance.OnStateChanged -= OnGameStateChanged;
        }
    }
}
