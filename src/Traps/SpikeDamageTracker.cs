/*
 * Times the damage one target takes from a spike trap: an initial hit, then tick damage at a fixed
 * interval. DoInitialDamage restarts the countdown, and DoUpdate subtracts the elapsed time.
 */
namespace GARTADOR.Traps
{
    public class SpikeDamageTracker
    {
        private readonly HealthController _healthController;
        private readonly float _damageTickTime;
        private readonly int _tickDamage;
        private readonly int _initialDamage;

        private float _currentTime;

        public SpikeDamageTracker(HealthController healthController, float damageTickTime, int tickDamage, int initialDamage)
        {
            _healthController = healthController;
            _damageTickTime = damageTickTime;
            _tickDamage = tickDamage;
            _initialDamage = initialDamage;
        }

        public void DoInitialDamage()
        {
            _currentTime = _damageTickTime;
            _healthController.TakeDamage(_initialDamage);
        }

        public void DoTickDamage()
        {
            _healthController.TakeDamage(_tickDamage);
        }

        public void DoUpdate(float deltaTime)
        {
            _currentTime -= deltaTime;
            // With a 0.5 s tick and 0.2 s frames, the countdown goes 0.3, 0.1, -0.1, then deals a
            // tick and restarts at 0.5, so the overshoot is dropped.
            if (_currentTime <= 0f)
            {
                DoTickDamage();
                _currentTime = _damageTickTime;
            }
        }
    }
}
