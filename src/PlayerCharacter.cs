/*
 * Moves the player's character in a straight horizontal line toward a point given by StartMoveTo,
 * stepping through the CharacterController each frame and turning the animated model to face its
 * heading until it is within stopMovingTolerance of the point on the XZ plane. It also reacts to
 * its HealthController: death stops movement, hides the model and spawns an exploding body, and
 * coming back alive shows the model again.
 */
using UnityEngine;

namespace GARTADOR
{
    [RequireComponent(typeof(CharacterController))]
    [RequireComponent(typeof(HealthController))]
    public class PlayerCharacter : MonoBehaviour
    {
        [SerializeField] private CharacterStats characterStats;
        [SerializeField] private BirdAnimationController animationController;
        [SerializeField] private GameObject model;
        [SerializeField] private ExplodingBodyParts explodingBirdPrefab;
        [SerializeField] private float stopMovingTolerance = 0.1f;

        private CharacterController _characterController;
        private HealthController _healthController;

        private Vector3 _targetLocation;
        private bool _isMoving;
        public HealthController HealthController => _healthController;
        public bool IsAlive => _healthController.IsAlive;

        private void Awake()
        {
            _characterController = GetComponent<CharacterController>();
            _healthController = GetComponent<HealthController>();
        }

        void Start()
        {
            _healthController.OnDeath += OnDeath;
            _healthController.OnAlive += OnAlive;
        }

        private void OnAlive()
        {
            model.SetActive(true);
        }

        private void OnDeath()
        {
            _isMoving = false;
            model.SetActive(false);
            animationController.SetIsMoving(_isMoving);
            Instantiate(explodingBirdPrefab, transform.position, transform.rotation);
        }

        public void StartMoveTo(Vector3 location)
        {
            _targetLocation = location;
            _isMoving = true;
            animationController.SetIsMoving(_isMoving);
        }

        private void DoMove()
        {
            // Height is removed before normalizing, so a target above or below never adds vertical
            // motion and the character keeps its full horizontal speed.
            var directionToTarget = _targetLocation - _characterController.transform.position;
            directionToTarget.y = 0;
            directionToTarget = directionToTarget.normalized;
            
            // Arrival is tested before moving, so a near-zero direction is never passed to Move or
            // used for facing; with the default tolerance, being within 0.1 units counts as
            // arrived.
            if (Utils.DistanceXZ(_characterController.transform.position, _targetLocation) < stopMovingTolerance)
            {
                // stop
                _isMoving = false;
                animationController.SetIsMoving(_isMoving);
                return;
            }

            // MovementSpeed is in units per second, scaled by the frame time.
            _characterController.Move(directionToTarget * (characterStats.MovementSpeed * Time.deltaTime));
            animationController.transform.forward = directionToTarget;
        }

        void Update()
        {
            if (_isMoving)
            {
                DoMove();
            }
        }

        private void OnDestroy()
        {
            _healthController.OnDeath -= OnDeath;
            _healthController.OnAlive -= OnAlive;
        }
    }
}
