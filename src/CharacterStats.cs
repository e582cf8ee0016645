/*
 * Data asset, created from the asset menu, holding a character's movement speed and base health
 * and exposing them only through read-only properties.
 */
using UnityEngine;

namespace GARTADOR {
    [CreateAssetMenu(menuName= "Character Data")]
    public class CharacterStats : ScriptableObject
    {
        [SerializeField] private float movementSpeed;
        [SerializeField] private int baseHealth;

        public float MovementSpeed {
            get {
                return movementSpeed;
            }
        }

        public int BaseHealth {
            get {
                return baseHealth;
            }
        }
    }
}
