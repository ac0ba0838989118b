/*
 * Drives an excavator's swing, boom, stick and bucket joints in an AGX physics simulation from
 * normalized speed commands, and reports joint angles and loading or unloading state.
 * InitializeConstraintsReferences must run first, because it resolves the speed, lock, range and
 * native controllers that every Set, Lock and range method dereferences. SetConstraintsSpeed then
 * reads the Normalized*SpeedCmd properties. It either drives each joint at a scaled target speed
 * or locks it in place. A hydraulic lock, found in Start for test scenes or through
 * InjectDependencies, suspends all driving. The angle properties read separate hinge constraints
 * from the ones being driven.
 */
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class ExcavatorController : MachineryAGXController, IExcavatorAGX, IBucket
    {

        [SerializeField, Range(-1f, 1f)]
        private float _swing = 0f;
        [SerializeField, Range(-1f, 1f)]
        private float _boom = 0f;
        [SerializeField, Range(-1f, 1f)]
        private float _stick = 0f;
        [SerializeField, Range(-1f, 1f)]
        private float _bucket = 0f;

        [SerializeField, Range(-1f, 1f)]
        protected float _drive = 0f;
        [SerializeField, Range(-1f, 1f)]
        protected float _steer = 0f;
        /// <summary>
        /// This value is overwritten on every OnUpdate, so the serialized value only matters until
        /// the first update. It multiplies RPMmod for the stick and bucket only.
        /// </summary>
        [SerializeField]
        protected float customExcavatorRPMMod = 1f;
        /// <summary>
        /// Per-joint speed scales passed with RPMmod to SetHingeSpeed or SetPrismaticSpeed; each
        /// joint gets its own value.
        /// </summary>
        [SerializeField]
        private float swingMod = 0.2f;
        [SerializeField]
        private float boomMod = 4;
        [SerializeField]
        private float stickMod = 6;
        [SerializeField]
        private float bucketMod = 0.8f;
        /// <summary>
        /// These four constraints are driven: a hinge for swing and prismatics for boom, stick and
        /// bucket. _boomHinge, _stickHinge and _bucketHinge are only read for angles.
        /// </summary>
        [SerializeField]
        private AGXUnity.Constraint SwingHinge;
        [SerializeField]
        private AGXUnity.Constraint BoomPrismatic;
        [SerializeField]
        private AGXUnity.Constraint StickPrismatic;
        [SerializeField]
        private AGXUnity.Constraint BucketPrismatic;

        /// <summary>
        /// The controller and native fields below stay null when their constraint is unassigned,
        /// since InitializeConstraintsReferences fills them only under a non-null check.
        /// </summary>
        private AGXUnity.TargetSpeedController _swingSpeedController;
        private AGXUnity.TargetSpeedController _boomSpeedController;
        private AGXUnity.TargetSpeedController _stickSpeedController;
        private AGXUnity.TargetSpeedController _bucketSpeedController;

        private AGXUnity.LockController _swingLockController;
        private AGXUnity.LockController _boomLockController;
        private AGXUnity.LockController _stickLockController;
        private AGXUnity.LockController _bucketLockController;

        private agx.Hinge _swingNativeHinge;
        private agx.Prismatic _boomNativePrismatic;
        private agx.Prismatic _stickNativePrismatic;
        private agx.Prismatic _bucketNativePrismatic;

        /// <summary>
        /// These are read only by the IsXInRange methods that gate the IsXActive properties.
        /// </summary>
        private AGXUnity.RangeController _boomRangeController;
        private AGXUnity.RangeController _stickRangeController;
        private AGXUnity.RangeController _bucketRangeController;

        /// <summary>
        /// This is fetched only when _isBackhoeLoader is set; otherwise IsSwingInRange never
        /// consults it.
        /// </summary>
        private AGXUnity.RangeController _swingRangeController;


        /// <summary>
        /// Start sets this to the opposite of _isBackhoeLoader; while false, SetConstraintsSpeed
        /// neither drives nor locks any joint.
        /// </summary>
        public bool ExcavatorModeEnabled { get; set; } = false;
        /// <summary>
        /// The sign of each command gives direction and its magnitude scales speed; they are read
        /// once per SetConstraintsSpeed call.
        /// </summary>
        public float NormalizedSwingSpeedCmd { get; set; } = 0f;
        public float NormalizedBoomSpeedCmd { get; set; } = 0f;
        public float NormalizedStickSpeedCmd { get; set; } = 0f;
        public float NormalizedBucketSpeedCmd { get; set; } = 0f;

        /// <summary>
        /// Each flag is set true by the matching SetX and cleared only when LockX actually applies
        /// a lock.
        /// </summary>
        private bool _swingActive = false;
        private bool _boomActive = false;
        private bool _stickActive = false;
        private bool _bucketActive = false;

        /// <summary>
        /// These thresholds are in degrees and are compared with BucketValue and BoomValue in
        /// IsUnloadingPosition and IsUnloading.
        /// </summary>
        [SerializeField]
        private float MaxThresholdUnloadingPositionForBucket = -100f;

        [SerializeField]
        private float MinThresholdUnloadingPositionForBoom = 30f;

        [SerializeField]
        private float MinThresholdInLoadingForBucket = -60f;

        /// <summary>
        /// These hold the previous call's command so that a reversal of direction can be detected
        /// by sign.
        /// </summary>
        private float lastBoomValue;
        private float lastStickValue;
        private float lastBucketValue;

        [SerializeField]
        private bool _isBackhoeLoader;

        private IHydraulicLock _hydraulicLock;

        public bool BenchmarkSet { get; set; } = false;

        public float BucketPositionDif { get; set; } = 0f;
        public float BucketDistanceDif { get; set; } = 0f;

        public bool HydraulicLock
        {
            get { return IsHydraulicLocked(); }
        }

        /// <summary>
        /// A joint counts as active only while it is being driven and its range check passes.
        /// </summary>
        public bool IsSwingActive
        {
            get { return _swingActive && IsSwingInRange(); }
        }

        public bool IsBoomActive
        {
            get { return _boomActive && IsBoomInRange(); }
        }

        public bool IsStickActive
        {
            get { return _stickActive && IsStickInRange(); }
        }

        public bool IsBucketActive
        {
            get { return _bucketActive && IsBucketInRange(); }
        }

        protected override void Start()
        {
            base.Start();
            ExcavatorModeEnabled = !_isBackhoeLoader;
            // In test scenes the lock comes from the parent hierarchy; otherwise
            // InjectDependencies supplies it.
            if (isTestScene) _hydraulicLock = GetComponentInParent<IHydraulicLock>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // With RPMmod 2 this becomes 2.6, so the stick speed factor is 2 × 2.6 = 5.2. At
            // RPMmod 1.75 or below it resets to 1.
            customExcavatorRPMMod = (RPMmod > 1.75f) ? (RPMmod * 1.3f) : 1f;
            
        }

        private float _rawSwingValue;
        public float SwingValue
        {
            get
            {
                if (SwingHinge != null)
                {
                    // The raw degrees are cached for RawSwingValue. C# % keeps the sign, so -370
                    // becomes -10, and results stay within (-360, 360).
                    _rawSwingValue = GetHingeDegrees(SwingHinge);
                    return _rawSwingValue % 360f;
                }
                else return _rawSwingValue;
            }
        }

        /// <summary>
        /// This is updated only as a side effect of reading SwingValue, so it holds the last value
        /// SwingValue read.
        /// </summary>
        public float RawSwingValue
        {
            get
            {
                return _rawSwingValue;
            }
        }

        public float BoomValue
        {
            get
            {
                // The hinge angle is negated, so a hinge reading of -40 degrees reports a
                // BoomValue of 40.
                if (BoomPrismatic != null)
                    return -GetHingeDegrees(_boomHinge);
                else return 0f;
            }
        }

        public float StickValue
        {
            get
            {
                if (StickPrismatic != null)
                    return -GetHingeDegrees(_stickHinge);
                else return 0f;
            }
        }

        public float BucketValue
        {
            get
            {
                if (_bucketHinge != null)
                    return -GetHingeDegrees(_bucketHinge);
                else return 0f;
            }
        }

        public float BucketHorizAngle
        {
            get
            {
                // The angular controller's radians are converted to degrees, rounded to two
                // decimals and negated; 0.5 rad gives -28.65.
                if (_bucketHinge != null)
                    return -((float)Math.Round(agx.agxSWIG.radiansToDegrees(_bucketHinge.GetCurrentAngle(AGXUnity.Constraint.ControllerType.Angular)), 2));
                else return 0f;
            }
        }


        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
        }

        public void SetSwing(float value)
        {
            // The lock is released before setting a target speed so that it does not hold the
            // joint against the commanded motion.
            _swingLockController.Enable = false;
            SetHingeSpeed(_swingNativeHinge, _swingSpeedController, value, swingMod, RPMmod);
            _swingActive = true;
        }

        public void SetBoom(float value)
        {
            _boomLockController.Enable = false;
            SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, value, boomMod, RPMmod);
            _boomActive = true;
        }

        public void SetStick(float value)
        {
            _stickLockController.Enable = false;
            // Stick and bucket also get customExcavatorRPMMod, which raises their speed above
            // RPMmod once RPMmod exceeds 1.75.
            SetPrismaticSpeed(_stickNativePrismatic, _stickSpeedController, value, stickMod, RPMmod * customExcavatorRPMMod);
            _stickActive = true;
        }

        public void SetBucket(float value)
        {
            _bucketLockController.Enable = false;
            SetPrismaticSpeed(_bucketNativePrismatic, _bucketSpeedController, value, bucketMod, RPMmod * customExcavatorRPMMod);
            _bucketActive = true;
        }

        [SerializeField]
        private AGXUnity.Constraint _bucketHinge;
        [SerializeField]
        private AGXUnity.Constraint _boomHinge;
        [SerializeField]
        private AGXUnity.Constraint _stickHinge;

        public bool IsHydraulicLocked()
        {
            // This requires _hydraulicLock to have been set by Start or InjectDependencies before
            // any speed update.
            return _hydraulicLock.IsLocked;
        }

        protected override void InitializeConstraintsReferences()
        {
            // Unity's implicit bool conversion is false for both null and destroyed objects.
            if (SwingHinge)
            {
                _swingSpeedController = GetTargetSpeedController(SwingHinge);
                _swingLockController = GetLockController(SwingHinge);
                _swingNativeHinge = InitializeNativeHinge(SwingHinge);

                if (_isBackhoeLoader)
                {
                    // An excavator's swing has no range controller, so its swing is never
                    // range-limited.
                    _swingRangeController = SwingHinge.GetController<AGXUnity.RangeController>();
                }
            }

            if (BoomPrismatic)
            {
                _boomSpeedController = GetTargetSpeedController(BoomPrismatic);
                _boomLockController = GetLockController(BoomPrismatic);
                _boomNativePrismatic = InitializeNativePrismatic(BoomPrismatic);

                _boomRangeController = BoomPrismatic.GetController<AGXUnity.RangeController>();
            }

            if (StickPrismatic)
            {
                _stickSpeedController = GetTargetSpeedController(StickPrismatic);
                _stickLockController = GetLockController(StickPrismatic);
                _stickNativePrismatic = InitializeNativePrismatic(StickPrismatic);

                _stickRangeController = StickPrismatic.GetController<AGXUnity.RangeController>();
            }

            if (BucketPrismatic)
            {
                _bucketSpeedController = GetTargetSpeedController(BucketPrismatic);
                _bucketLockController = GetLockController(BucketPrismatic);
                _bucketNativePrismatic = InitializeNativePrismatic(BucketPrismatic);

                _bucketRangeController = BucketPrismatic.GetController<AGXUnity.RangeController>();
            }

            // This marks the constraint references as resolved for the base class.
            _init = true;
        }

        protected override void LockConstraints()
        {
            LockSwing();
            LockBoom();
            LockStick();
            LockBucket();
        }

        protected override void SetConstraintsSpeed()
        {
            // When the hydraulic lock is on or excavator mode is off, the joints are left in
            // whatever state they already have.
            if (IsHydraulicLocked() || !ExcavatorModeEnabled) return;

            SetSwingSpeed();

            SetBoomSpeed();

            SetStickSpeed();

            SetBucketSpeed();
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(SwingHinge, _swingSpeedController, _swingLockController);
            ResetConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            ResetConstraint(StickPrismatic, _stickSpeedController, _stickLockController);
            ResetConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
        }

        #region Joints

        private void LockSwing()
        {
            // If the joint is already locked, the method returns early; LockConstraint is not
            // reapplied and the active flag is left as it is.
            if (_swingLockController.Enable) return;

            LockConstraint(SwingHinge, _swingSpeedController, _swingLockController);
            _swingActive = false;
        }

        private void LockBoom()
        {
            if (_boomLockController.Enable) return;

            LockConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            _boomActive = false;
        }

        private void LockStick()
        {
            if (_stickLockController.Enable) return;

            LockConstraint(StickPrismatic, _stickSpeedController, _stickLockController);
            _stickActive = false;
        }

        private void LockBucket()
        {
            if (_bucketLockController.Enable) return;

            LockConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
            _bucketActive = false;
        }

        private void SetSwingSpeed()
        {
            // The engine must be on and the command must pass HasValue; otherwise the swing is
            // locked. Unlike the other joints, swing has no sign check, so it can reverse within a
            // single call.
            if (engineOn && HasValue(NormalizedSwingSpeedCmd))
            {
                SetSwing(NormalizedSwingSpeedCmd);
            }
            else
            {
                LockSwing();
            }
        }

        private void SetBoomSpeed()
        {
            // Mathf.Sign returns 1 for zero and for positive values. If the last command was 0.5
            // and the new one is -0.5, the signs differ, so the boom locks for this call and moves
            // on the next call. Starting from 0 with a negative command also costs one locked
            // call.
            var sign = Mathf.Sign(lastBoomValue);
            if (engineOn && HasValue(NormalizedBoomSpeedCmd) && sign == Mathf.Sign(NormalizedBoomSpeedCmd))
            {
                SetBoom(NormalizedBoomSpeedCmd);
            }
            else
            {
                LockBoom();
            }
            // The command is stored whether the boom moved or locked, so the pause after a
            // reversal lasts only one call.
            lastBoomValue = NormalizedBoomSpeedCmd;
        }

        private void SetStickSpeed()
        {
            var sign = Mathf.Sign(lastStickValue);
            if (engineOn && HasValue(NormalizedStickSpeedCmd) && sign == Mathf.Sign(NormalizedStickSpeedCmd))
            {
                SetStick(NormalizedStickSpeedCmd);
            }
            else
            {
                LockStick();
            }
            // As with the boom, a change of direction locks the stick for exactly one call.
            lastStickValue = NormalizedStickSpeedCmd;
        }

        private void SetBucketSpeed()
        {
            var sign = Mathf.Sign(lastBucketValue);
            if (engineOn && HasValue(NormalizedBucketSpeedCmd) && sign == Mathf.Sign(NormalizedBucketSpeedCmd))
            {
                SetBucket(NormalizedBucketSpeedCmd);
            }
            else
            {
                LockBucket();
            }
            // As with the boom, a change of direction locks the bucket for exactly one call.
            lastBucketValue = NormalizedBucketSpeedCmd;
        }

        #endregion

        #region Machine_Specific_Settings

        public bool IsUnloadingPosition
        {
            // With the default thresholds, a bucket at -110 and a boom at 35 give true, while a
            // bucket at -90 gives false.
            get { return (BucketValue < MaxThresholdUnloadingPositionForBucket && BoomValue > MinThresholdUnloadingPositionForBoom); }
        }

        public bool IsUnloading
        {
            // With the default of -60, a bucket at -50 counts as unloading and a bucket at -70
            // does not.
            get { return (BucketValue > MinThresholdInLoadingForBucket); }
        }

        public bool IsoSaeMode { get; set; }

        protected override float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
        {
            // The desired speed is returned as is, so current speed and acceleration limits are
            // ignored and no ramping happens here.
            return desiredSpeed;
        }

        #endregion

        #region RangeControllersMethods
        private bool IsBoomInRange()
        {
            return IsConstraintInRange(BoomPrismatic, _boomRangeController);
        }

        private bool IsStickInRange()
        {
            return IsConstraintInRange(StickPrismatic, _stickRangeController);
        }

        private bool IsBucketInRange()
        {
            return IsConstraintInRange(BucketPrismatic, _bucketRangeController);
        }

        private bool IsSwingInRange()
        {
            // Excavators report their swing as always in range; only backhoe loaders check the
            // swing range controller.
            if (!_isBackhoeLoader) return true;

            return IsConstraintInRange(SwingHinge, _swingRangeController);
        }

        #endregion
    }

}
