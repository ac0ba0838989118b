/*
 * Drives the bucket's opening hinge from a signed pedal input. SetFrontBucketInput stores the
 * input, or zero while the engine is off. The base controller's constraint hooks then do one of
 * two things: when HasValue reports no input they lock the hinge, and otherwise they unlock it and
 * set its speed scaled by mod and RPMmod. InitializeConstraintsReferences must run before the
 * other hooks, because it fetches the controllers they use and sets _init.
 */
using AGXUnity;
using UnityEngine;

namespace VehicleDynamics
{
    // The front bucket that opens (its clam on a hinge), by the open and close pedals while the engine runs
    public class ExcavatorOpenableBucket : MachineryAGXController, IExcavatorOpenableBucket
    {
        [SerializeField] private float mod = 0.5f;
        [SerializeField] private Constraint OpeningHinge;
        [SerializeField] private Transform frontBucket;

        private TargetSpeedController _speedController;
        private LockController _lockController;
        private RangeController _rangeController;
        private agx.Hinge _nativeHinge;
        private float _input;

        /// <summary>
        /// Reads zero until the constraint references exist, since the range controller is unset
        /// before then.
        /// </summary>
        public float FrontBucketPosition => _init ? GetNormalizedValue(OpeningHinge, _rangeController) : 0f;

        public Quaternion FrontBucketLocalRotation => frontBucket.localRotation;

        public void SetFrontBucketInput(float input)
        {
            _input = engineOn ? input : 0f;
        }

        public float GetFrontBucketInput() => _input;

        /// <summary>
        /// Splits the signed input into two non-negative pedals. An input of 0.6 gives open 0.6 and
        /// close 0, and -0.4 gives open 0 and close 0.4.
        /// </summary>
        public float GetOpenBucketPedal() => Mathf.Max(_input, 0f);

        public float GetCloseBucketPedal() => Mathf.Max(-_input, 0f);

        public bool IsBucketOpeningWorking() => HasValue(_input) && IsConstraintInRange(OpeningHinge, _rangeController);

        protected override void InitializeConstraintsReferences()
        {
            _speedController = GetTargetSpeedController(OpeningHinge);
            _lockController = GetLockController(OpeningHinge);
            _nativeHinge = InitializeNativeHinge(OpeningHinge);
            _rangeController = OpeningHinge.GetController<RangeController>(Constraint.ControllerType.Primary);
            _init = true;
        }

        protected override void LockConstraints()
        {
            // Skips locking when the lock controller is already enabled, so each idle update does
            // not lock the hinge again.
            if (_lockController.Enable)
                return;
            LockConstraint(OpeningHinge, _speedController, _lockController);
        }

        protected override void SetConstraintsSpeed()
        {
            if (!HasValue(_input))
            {
                LockConstraints();
                return;
            }
            // Releases the lock before setting the speed, so the hinge is free to move at the
            // target speed.
            _lockController.Enable = false;
            SetHingeSpeed(_nativeHinge, _speedController, _input, mod, RPMmod);
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(OpeningHinge, _speedController, _lockController);
        }
    }
}
