/*
 * Controls a wheel loader's boom, moved through a prismatic, and its bucket, moved through a
 * hinge, using AGXUnity target-speed, lock and range controllers. A speed pass is skipped entirely
 * while BlockedInputs reports a hydraulic lock or the loader mode off; otherwise the boom and
 * bucket are each either driven by their normalized command or locked. In floating mode every boom
 * controller is switched off, and a positive boom command leaves that mode. Once _init is set,
 * Update re-derives the bucket's range limits from the boom angle each frame, and in a test scene
 * it can drive both joints from inspector sliders.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class WheelLoaderController : MachineryAGXController, IWheelLoaderAGX, IBucket
    {
        /// <summary>
        /// Slider values fed to SetBoom and SetBucket by Update only in a test scene with
        /// controllerEnabled off.
        /// </summary>
        [SerializeField] [Range(-1, 1)]
        private float _boom;

        [SerializeField] [Range(-1, 1)]
        private float _bucket;

        [SerializeField] [Range(-1, 1)]
        private float _drive;

        [SerializeField] [Range(-1, 1)]
        private float _steer;

        /// <summary>
        /// The boom moves through its prismatic, while the bucket moves and is limited through its
        /// hinge; both hinges supply the reported angles.
        /// </summary>
        [SerializeField] private AGXUnity.Constraint BoomPrismatic;
        [SerializeField] private AGXUnity.Constraint BucketPrismatic;
        [SerializeField] private AGXUnity.Constraint _boomHinge;
        [SerializeField] private AGXUnity.Constraint _bucketHinge;

        private AGXUnity.RangeController _boomRangeController;
        private AGXUnity.TargetSpeedController _boomSpeedController;
        private AGXUnity.TargetSpeedController _bucketSpeedController;
        private AGXUnity.TargetSpeedController _steerSpeedController;
        private AGXUnity.RangeController _bucketRangeController;

        private AGXUnity.LockController _bucketLockController;
        private AGXUnity.LockController _boomLockController;
        private agx.Prismatic _boomNativePrismatic;
        private agx.Prismatic _bucketNativePrismatic;
        /// <summary>
        /// Native hinge that SetHingeSpeed drives for the bucket.
        /// </summary>
        private agx.Hinge _bucketNativeHinge;

        private bool _boomActive;
        private bool _bucketActive;

        [SerializeField] private float boomMod = 0.8f;
        [SerializeField] private float bucketMod = 0.8f;
        [SerializeField] private float driveMod = 0.8f;
        [SerializeField] [Range(0, 3)] private float steerMod = 0.8f;


        [SerializeField] private float rangeTest;
        /// <summary>
        /// Map the current BoomValue to the bucket's lower and upper range in SetBucketRange.
        /// </summary>
        [SerializeField] private AnimationCurve bucketMinRangeCurve;
        [SerializeField] private AnimationCurve bucketMaxRangeCurve;
        [SerializeField] private AnimationCurve bucketMinValueCurve;
        [SerializeField] private AnimationCurve bucketMaxValueCurve;
        [SerializeField] private float _boomMinValue;
        [SerializeField] private float _boomMaxValue;

        #region Floating

        [Header("Floating")] private float kickoutBoomSpeed = 0.35f;
        private float kickoutBucketSpeed = 0.35f;

        #endregion

        /// <summary>
        /// Defaults to false, so BlockedInputs holds every command until Start sets it.
        /// </summary>
        public bool WheelLoaderModeEnabled { get; set; }

        public float NormalizedBoomSpeedCmd { get; set; }
        public float NormalizedBucketSpeedCmd { get; set; }

        public bool IsBoomActive
        {
            get { return _boomActive && IsBoomInRange(); }
        }

        public bool IsBucketActive
        {
            get { return _bucketActive && IsBucketInRange(); }
        }

        private IHydraulicLock _hydraulicLock;

        public bool FloatingMode { get; set; } = false;
        public bool InputsBlocked { get; set; }
        
        /// <summary>
        /// Negated boom hinge angle, or 0 when the boom prismatic is unassigned.
        /// </summary>
        public float BoomValue
        {
            get
            {
                if (BoomPrismatic == null) return 0;
                return -GetHingeDegrees(_boomHinge);
            }
        }

        public float BucketValue
        {
            get
            {
                if (_bucketHinge == null) return 0;
                return -GetHingeDegrees(_bucketHinge);
            }
        }

        /// <summary>
        /// Thresholds in the sign-flipped units of BucketValue and BoomValue, used by IsUnloading
        /// and IsUnloadingPosition.
        /// </summary>
        [SerializeField] public float MinThresholdInLoadingForBucket = -65;

        [SerializeField] private float MinThresholdUnloadingPositionForBucket = -50;

        [SerializeField] private float MinThresholdUnloadingPositionForBoom = 75;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
        }

        protected override void Start()
        {
            base.Start();
            WheelLoaderModeEnabled = true;
        }

        /// <summary>
        /// Overridable; does nothing until InitializeConstraintsReferences has set _init.
        /// </summary>
        protected virtual void Update()
        {
            if (!_init) return;

            // Runs before the test-scene check, so the bucket range follows the boom in every
            // scene.
            SetBucketRange();

            if (!isTestScene) return;

            if (!controllerEnabled)
            {
                if (BoomPrismatic)
                    SetBoom(_boom);

                if (_bucketHinge)
                    SetBucket(_bucket);
            }
        }

        public bool IsHydraulicLocked()
        {
            return _hydraulicLock.IsLocked;
        }

        /// <summary>
        /// The lock is disabled first so only the target speed controller moves the boom; boomMod
        /// and RPMmod are passed as scaling factors.
        /// </summary>
        public void SetBoom(float value)
        {
            _boomLockController.Enable = false;
            SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, value, boomMod, RPMmod);
            _boomActive = true;
        }

        public void SetBucket(float value)
        {
            _bucketLockController.Enable = false;
            SetHingeSpeed(_bucketNativeHinge, _bucketSpeedController, value, bucketMod, RPMmod);
            _bucketActive = true;
        }

        /// <summary>
        /// The bucket's controllers come from _bucketHinge, not BucketPrismatic; only assigned
        /// constraints are cached.
        /// </summary>
        protected override void InitializeConstraintsReferences()
        {
            //Get Target Speed Controller + Lock Controller
            if (BoomPrismatic)
            {
                _boomSpeedController = GetTargetSpeedController(BoomPrismatic);
                _boomLockController = GetLockController(BoomPrismatic);
                _boomNativePrismatic = InitializeNativePrismatic(BoomPrismatic);
                _boomRangeController =
                    BoomPrismatic.GetController<AGXUnity.RangeController>(AGXUnity.Constraint.ControllerType.RANGE);
            }

            if (_bucketHinge)
            {
                _bucketSpeedController = GetTargetSpeedController(_bucketHinge);
                _bucketLockController = GetLockController(_bucketHinge);
                _bucketNativeHinge = InitializeNativeHinge(_bucketHinge);
                _bucketRangeController =
                    _bucketHinge.GetController<AGXUnity.RangeController>(AGXUnity.Constraint.ControllerType.RANGE);
            }

            _init = true;
        }

        protected override void LockConstraints()
        {
            LockBoom();
            LockBucket();
        }

        /// <summary>
        /// A blocked pass returns before any lock, so joints keep their current state. In floating
        /// mode the boom speed is not set; a positive boom command only leaves floating mode, so
        /// the boom is driven from the next pass.
        /// </summary>
        protected override void SetConstraintsSpeed()
        {
            if (BlockedInputs()) return;

            if (!FloatingMode)
                SetBoomSpeed();
            else if (NormalizedBoomSpeedCmd > 0)
                FloatingModeEnabled(false);
            SetBucketSpeed();
        }

        /// <summary>
        /// Overridable; a hydraulic lock or a disabled loader mode blocks all commands.
        /// </summary>
        protected virtual bool BlockedInputs()
        {
            return IsHydraulicLocked() || !WheelLoaderModeEnabled;
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            ResetConstraint(_bucketHinge, _bucketSpeedController, _bucketLockController);
        }

        /// <summary>
        /// Drives the boom only with the engine on, a command HasValue accepts and no range limit
        /// reported in the command's direction; there is no sign check against the last command, so
        /// a reversal takes effect at once.
        /// </summary>
        protected void SetBoomSpeed()
        {
            if (engineOn && HasValue(NormalizedBoomSpeedCmd)
                         && !IsConstraintOnMaxRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController)
                         && !IsConstraintOnMinRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController)
            )
                SetBoom(NormalizedBoomSpeedCmd);
            else
                LockBoom();
        }
        

        protected void SetBucketSpeed()
        {
            if (engineOn && HasValue(NormalizedBucketSpeedCmd)
                         && !IsConstraintOnMaxRange(_bucketHinge, NormalizedBucketSpeedCmd, _bucketRangeController)
                         && !IsConstraintOnMinRange(_bucketHinge, NormalizedBucketSpeedCmd, _bucketRangeController)
            )
            {
                SetBucket(NormalizedBucketSpeedCmd);
            }
            else
            {
                LockBucket();
            }
        }

        /// <summary>
        /// Returns while the lock is on, so LockConstraint runs once per stop.
        /// BoomPrismaticForceDisable may have switched the lock component off, so it is switched
        /// back on before locking.
        /// </summary>
        private void LockBoom()
        {
            if (_boomLockController.Enable)
            {
                return;
            }

            if (!_boomLockController.enabled)
                _boomLockController.enabled = true;

            LockConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            _boomActive = false;
        }

        private void LockBucket()
        {
            if (_bucketLockController.Enable)
            {
                return;
            }

            if (!_bucketLockController.enabled)
                _bucketLockController.enabled = true;

            LockConstraint(_bucketHinge, _bucketSpeedController, _bucketLockController);
            _bucketActive = false;
        }

        #region Floating

        public bool IsFloatingModeEnabled()
        {
            return FloatingMode;
        }

        /// <summary>
        /// Does nothing when the mode is unchanged, so the force enable or disable runs only on a
        /// real switch.
        /// </summary>
        public void FloatingModeEnabled(bool value)
        {
            if (FloatingMode == value) return;

            FloatingMode = value;

            if (FloatingMode)
                BoomPrismaticForceDisable();
            else
                BoomPrismaticForceEnable();
        }

        /// <summary>
        /// Leaving floating: range and speed control return with speed 0, and the lock stays off
        /// until the next LockBoom.
        /// </summary>
        private void BoomPrismaticForceEnable()
        {
            _boomRangeController.Enable = true;
            _boomSpeedController.Enable = true;
            _boomSpeedController.Speed = 0;
        }


        /// <summary>
        /// Entering floating: speed is zeroed and the range, speed and lock controllers are all
        /// turned off, so none of them act on the boom.
        /// </summary>
        private void BoomPrismaticForceDisable()
        {
            _boomSpeedController.Speed = 0;
            _boomRangeController.Enable = false;
            _boomSpeedController.Enable = false;
            _boomLockController.Enable = false;

            if (_boomLockController.enabled)
                _boomLockController.enabled = false;
        }

        #endregion

        /// <summary>
        /// Boom above 75 and bucket above -50; for example, boom 80 with bucket -40 gives true.
        /// </summary>
        public bool IsUnloadingPosition
        {
            get
            {
                return BucketValue > MinThresholdUnloadingPositionForBucket &&
                       BoomValue > MinThresholdUnloadingPositionForBoom;
            }
        }

        /// <summary>
        /// Shares the boom threshold but needs the bucket below -65: boom 80 with bucket -70 gives
        /// true here and false for IsUnloadingPosition.
        /// </summary>
        public bool IsUnloading
        {
            get
            {
                return BucketValue < MinThresholdInLoadingForBucket &&
                       BoomValue > MinThresholdUnloadingPositionForBoom;
            }
        }

        /// <summary>
        /// WheelLoaderController's Update calls this each frame, so the bucket's allowed window
        /// moves with the boom angle.
        /// </summary>
        public void SetBucketRange()
        {
            _bucketRangeController.Range = new AGXUnity.RangeReal(bucketMinRangeCurve.Evaluate(BoomValue),
                bucketMaxRangeCurve.Evaluate(BoomValue));
        }


      
        private bool IsBoomInRange()
        {
            return IsConstraintInRange(BoomPrismatic, _boomRangeController);
        }


        private bool IsBucketInRange()
        {
            return IsConstraintInRange(_bucketHinge, _bucketRangeController);
        }
    }
}
