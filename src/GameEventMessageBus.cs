/*
 * Shared asset through which objects announce game events; each method raises its matching event
 * with a running total rather than a change, for example the follower count after a cat joins, and
 * does nothing when no listener is subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GARTADOR
{
    [CreateAssetMenu(fileName = "GameEvent")]
    public class GameEventMessageBus : ScriptableObject
    {
        public event UnityAction<int> OnTargetSet;
        public event UnityAction<int> OnCatAdopted;
        public event UnityAction<int> OnCatDeath;
        public event UnityAction<int> OnPlayerDeath;

        public void TargetSet(int totalCatsToAdopt)
        {
            OnTargetSet?.Invoke(totalCatsToAdopt);
        }

        public void CatAdopted(int totalCatsAdopted)
        {
            OnCatAdopted?.Invoke(totalCatsAdopted);
        }

        public void CatDeath(int totalCatsDead)
        {
            OnCatDeath?.Invoke(totalCatsDead);
        }

        public void PlayerDeath(int totalPlayerDeaths)
        {
            OnPlayerDeath?.Invoke(totalPlayerDeaths);
        }
        
    }
}
