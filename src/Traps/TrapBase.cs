/*
 * Base for traps that registers with TrapManager on Start when one exists. It treats traps as
 * enabled whenever no TrapManager is present.
 */
using UnityEngine;

namespace GARTADOR.Traps
{
    public abstract class TrapBase : MonoBehaviour
    {
        protected bool _isActive;

        public abstract void ResetTrap();
        
        protected virtual void Start()
        {
            if (TrapManager.instance)
            {
                TrapManager.instance.RegisterTrap(this);
            }
        }

        public bool AreTrapsEnabled()
        {
            return !TrapManager.instance || TrapManager.instance.AreTrapsEnabled;
        }
    }
}
