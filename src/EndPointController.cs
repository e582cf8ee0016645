/*
 * Raises OnPlayerCharacterEntered when a collider whose object has a PlayerCharacter component
 * enters this trigger, ignoring every other collider.
 */
using UnityEngine;

namespace GARTADOR
{
    public class EndPointController : MonoBehaviour
    {
        public System.Action OnPlayerCharacterEntered;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.TryGetComponent<PlayerCharacter>(out var player))
            {
                OnPlayerCharacterEntered?.Invoke();
            }
        }
    }
}
