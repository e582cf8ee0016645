/*
 * Drives the Animator's IsMoving bool from a serialized flag, writing it only on frames where that
 * flag differs from the value last sent.
 */
using UnityEngine;

namespace GARTADOR
{
    public class BirdAnimationController: MonoBehaviour 
    {
        private static readonly int IsMoving = Animator.StringToHash("IsMoving");

        [SerializeField] private bool _isMoving;
        private bool _previousIsMoving;

        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        private void Update()
        {
            // Both flags start false, so nothing is written until _isMoving first turns true.
            if (_isMoving == _previousIsMoving) return;
            
            _previousIsMoving = _isMoving;
            SetIsMoving(_isMoving);
        }

        public void SetIsMoving(bool isMoving)
        {
            _animator.SetBool(IsMoving, isMoving);
        }
    }
}
