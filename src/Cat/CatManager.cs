/*
 * Keeps every registered cat keyed by its instance ID, along with its position at registration, so
 * ResetAllCats can move each cat back to where it started. Add throws if the same cat registers
 * twice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARTADOR.Cat
{
    public class CatManager : MonoBehaviour
    {
        public static CatManager Instance;

        private Dictionary<int, CatBehavior> _allCats = new Dictionary<int, CatBehavior>();
        private Dictionary<int, Vector3> _initialCatPositions = new Dictionary<int, Vector3>();

        private void Awake()
        {
            Instance = this;
        }

        public void RegisterCat(CatBehavior cat)
        {
            _allCats.Add(cat.GetInstanceID(), cat);
            _initialCatPositions.Add(cat.GetInstanceID(), cat.transform.position);
        }

        public void ResetAllCats()
        {
            foreach (var KVP in _allCats)
            {
                KVP.Value.ResetCat(_initialCatPositions[KVP.Key]);
            }
        }
    }
}
