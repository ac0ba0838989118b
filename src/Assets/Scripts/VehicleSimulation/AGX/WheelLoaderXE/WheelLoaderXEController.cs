/*
 * Drives the boom and bucket cylinders of a wheel loader through AGX controllers, and exposes
 * their hinge angles plus loading and unloading checks. InitializeConstraintsReferences must run
 * first: it gathers each cylinder's speed, lock and range controllers and sets _init, which Update
 * waits for before it caps the bucket range by boom angle and, in a test scene, feeds inspector
 * values. On each SetConstraintsSpeed call, each cylinder is driven at its commanded speed,
 * locked, or moved by a kickout toward a saved angle. A hydraulic lock skips all of this. Floating
 * mode switches off every boom controller, and saved kickout angles stay NaN until saved.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class WheelLoaderXEController : MachineryAGXController, IWheelLoaderXE, IWheelLoaderAGX, IBucket
    {
        #region TestScene Variables
        /// <summary>
        /// Multiplier passed with boom commands to SetPrismaticSpeed in SetBoom.
        /// </summary>
        [SerializeField]
        private float boomMod = 4f;
        /// <summary>
        /// Multiplier passed with bucket commands to SetPrismaticSpeed in SetBucket.
        /// </summary>
        [SerializeField]
        private float bucketMod = 0.8f;
        [SerializeField]
        private float driveMod = 0.8f;
        [SerializeField]
        [Range(0f, 3f)]
        private float steerMod = 0.8f;
        #endregion

        /// <summary>
        /// Peak speed of the eased boom kickout, reached halfway between the start and the target.
        /// </summary>
        [HeaderAttribute("Floating")]
        private float kickoutBoomSpeed = 0.35f;
        /// <summary>
        /// Bucket kickout speed used whenever the bucket is 10 or more units from its target.
        /// </summary>
        private float kickoutBucketSpeed = 0.35f;

        /// <summary>
        /// Inspector values fed to SetBoom, SetBucket and SetSteer on each Update, but only in a
        /// test scene with controllerEnabled false.
        /// </summary>
        [RangeAttribute(-1f, 1f)]
        [SerializeField]
        private float _boom = 0f;
        [SerializeField][RangeAttribute(-1f, 1f)]
        private float _bucket = 0f;
        [SerializeField]
        [RangeAttribute(-1f, 1f)]
        private float _drive = 0f;
        [SerializeField]
        [RangeAttribute(-1f, 1f)]
        private float _steer = 0f;

        [SerializeField]
        private AGXUnity.Constraint BoomPrismatic;
        [SerializeField]
        private AGXUnity.Constraint BucketPrismatic;
        /// <summary>
        /// The hinges are only read, through GetHingeDegrees, to produce BucketValue and BoomValue.
        /// </summary>
        [SerializeField]
        private AGXUnity.Constraint _bucketHinge;
        [SerializeField]
        private AGXUnity.Constraint _boomHinge;

        /// <summary>
        /// These are filled in InitializeConstraintsReferences and stay null when their prismatic
        /// is unassigned; most methods below dereference them without a check.
        /// </summary>
        private RangeController _boomRangeController;
        private TargetSpeedController _boomSpeedController;
        private TargetSpeedController _bucketSpeedController;
        private RangeController _bucketRangeController;
        private LockController _bucketLockController;
        private LockController _boomLockController;

        [HideInInspector]
        public agx.Prismatic _boomNativePrismatic;
        [HideInInspector]
        public agx.Prismatic _bucketNativePrismatic;

        private WheelLoaderDriveTrain _wheelLoaderDriveTrain;
        /// <summary>
        /// Set true whenever a speed is applied and false when the cylinder is locked; IsBoomActive
        /// and IsBucketActive combine these with a range check.
        /// </summary>
        private bool _boomActive = false;
        private bool _bucketActive = false;

        private IHydraulicLock _hydraulicLock;

        [SerializeField] private float rangeTest = 0f;

        /// <summary>
        /// Maps the current BoomValue to the upper limit of the bucket range controller, applied on
        /// every Update by SetBucketRangeByBoom.
        /// </summary>
        [SerializeField]
        private AnimationCurve bucketMaxRangeCurve;
        [SerializeField]
        private AnimationCurve bucketMinValueCurve;
        [SerializeField]
        private AnimationCurve bucketMaxValueCurve;
        /// <summary>
        /// Span of BoomValue that SaveKickoutBoomPos maps onto the boom range controller span
        /// before choosing the top or bottom slot.
        /// </summary>
        [SerializeField]
        private float _boomMinValue;
        [SerializeField]
        private float _boomMaxValue;

        private SteerSingleHingeAGX _singleHingeSteer;
        /// <summary>
        /// Set when a kickout gets within 1 unit of its target, or when the bucket times out;
        /// cleared when a kickout is activated.
        /// </summary>
        private bool boomReachedPosition;
        private bool bucketReachedPosition;

        /// <summary>
        /// Angle thresholds compared with BucketValue and BoomValue by IsUnloading and
        /// IsUnloadingPosition.
        /// </summary>
        [SerializeField]
        public float MinThresholdInLoadingForBucket = -65f;
        [SerializeField]
        private float MinThresholdUnloadingPositionForBucket = -50f;
        [SerializeField]
        private float MinThresholdUnloadingPositionForBoom = 75f;

        /// <summary>
        /// A negative value means no start angle has been recorded for the current boom kickout.
        /// </summary>
        private float boomStartValue = -1f;
        /// <summary>
        /// A negative value means the bucket kickout timer has not started; maxBucketTimeout is
        /// measured in Time.time seconds.
        /// </summary>
        private float bucketStartTime = -1f;
        private float maxBucketTimeout = 2f;

        #region Workloader Input

        /// <summary>
        /// Checks if the loader is in wheelloader mode.
        /// </summary>
        public bool WheelLoaderModeEnabled { get; set; }

        public float NormalizedBoomSpeedCmd { get; set; }
        public float NormalizedBucketSpeedCmd { get; set; }

        public bool IsBoomActive
        {
            get
            {
                return _boomActive && IsBoomInRange();
            }
        }
        public bool IsBucketActive
        {
            get
            {
                return _bucketActive && IsBucketInRange();
            }
        }
        public bool FloatingMode { get; set; }

        public bool InputsBlocked { get; set; }

        /// <summary>
        /// Returns true if the kickout button is active, which means that the kickout function has been activated in the save menu.
        /// </summary>
        public bool KickoutBoomButtonActive { get; private set; }
        /// <summary>
        /// Checks if the KickoutBoomBottom mode has been activated.
        /// </summary>
        public bool KickoutBoomBottomModeActive { get; private set; }
        /// <summary>
        /// Checks if the KickoutBoomTop mode has been activated.
        /// </summary>
        public bool KickoutBoomTopModeActive { get; private set; }
        /// <summary>
        /// Gets the position the boom was in, when launching the kickout system.
        /// </summary>
        public float KickoutBoomTopPosSaved { get; private set; }
        /// <summary>
        /// Gets the position the boom was in, when launching the kickout system.
        /// </summary>
        public float KickoutBoomBottomPosSaved { get; private set; }
        /// <summary>
        /// Gets the boom position goal.
        /// </summary>
        public float KickoutBoomPosTarget { get; private set; }
        /// <summary>
        /// Returns true if the kickout button is active, which means that the kickout function has been activated in the save menu.
        /// </summary>
        public bool KickoutBucketButtonActive { get; private set; }
        /// <summary>
        /// Checks if the KickoutBucketBottom mode has been activated.
        /// </summary>
        public bool KickoutBucketBottomModeActive { get; private set; }
        /// <summary>
        /// Checks if the KickoutBucketTop mode has been activated.
        /// </summary>
        public bool KickoutBucketTopModeActive { get; private set; }
        /// <summary>
        /// Gets the position the bucket was in, when launching the kickout system.
        /// </summary>
        public float KickoutBucketTopPosSaved { get; private set; }
        /// <summary>
        /// Gets the position the bucket was in, when launching the kickout system.
        /// </summary>
        public float KickoutBucketBottomPosSaved { get; private set; }
        /// <summary>
        /// Gets the bucket position goal.
        /// </summary>
        public float KickoutBucketPosTarget { get; private set; }

        #endregion

        /// <summary>
        /// Negated hinge angle of the boom; it is 0 when no boom prismatic is assigned, even if a
        /// hinge is.
        /// </summary>
        public float BoomValue => BoomPrismatic != null ? -GetHingeDegrees(_boomHinge) : 0;

        /// <summary>
        /// Negated hinge angle of the bucket; it is 0 when no bucket prismatic is assigned.
        /// </summary>
        public float BucketValue => BucketPrismatic != null ? -GetHingeDegrees(_bucketHinge) : 0;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            // Outside a test scene this is the only place the hydraulic lock is obtained;
            // IsHydraulicLocked dereferences it on every speed update.
            _hydraulicLock = container.GetVehicleComponent<IHydraulicLock>();
        }

        protected override void Start()
        {
            base.Start();
            _wheelLoaderDriveTrain = GetComponent<WheelLoaderDriveTrain>();
            // NaN marks an empty slot, and every boom kickout activation and working check tests
            // for it before moving.
            KickoutBoomTopPosSaved = float.NaN;
            KickoutBoomBottomPosSaved = float.NaN;
            KickoutBucketTopPosSaved = float.NaN;
            KickoutBucketBottomPosSaved = float.NaN;

            // Outside a test scene the steer component is not fetched here, so the test-scene
            // branch in Update is the only user of _singleHingeSteer in this class.
            if (!isTestScene)
                return;

            // In testScene, we don't InjectDependencies, so we GetComponent, which are normaly injected
            _singleHingeSteer = GetComponent<SteerSingleHingeAGX>();
            _singleHingeSteer.Init();
            _hydraulicLock = GetComponentInParent<IHydraulicLock>();
        }

        void Update()
        {
            if (!_init)
                return;

            // Runs in every scene once initialized, so the bucket's upper limit follows the boom
            // each frame.
            SetBucketRangeByBoom();
            if (isTestScene)
            {
                if (!controllerEnabled)
                {
                    if (_singleHingeSteer.SteerHinge)
                        SetSteer(_steer);
                    if (BoomPrismatic)
                        SetBoom(_boom);
                    if (BucketPrismatic)
                        SetBucket(_bucket);
                }
                _singleHingeSteer.OnUpdate();
            }
        }

        public bool IsHydraulicLocked() => _hydraulicLock.IsLocked;

        //Steer executed on Update
        public void SetSteer(float value)
        {
            // The sign is inverted, so a positive input becomes a negative NormalizedSteer.
            _singleHingeSteer.NormalizedSteer = value * -1;
        }

        //Boom executed on Fixed
        public void SetBoom(float value)
        {
            // Moving the boom also releases the bucket lock and turns off the bucket's
            // LockAtZeroSpeed, so the bucket is not held while the boom moves.
            _boomLockController.Enable = false;
            _bucketLockController.Enable = false;
            _bucketSpeedController.LockAtZeroSpeed = false;
            SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, value, boomMod, RPMmod);
            _boomActive = true;
        }

        //Bucket executed on Fixed
        public void SetBucket(float value)
        {
            // Only the bucket's own lock is released; the boom's state is left as it is.
            _bucketLockController.Enable = false;
            SetPrismaticSpeed(_bucketNativePrismatic, _bucketSpeedController, value, bucketMod, RPMmod);
            _bucketActive = true;
        }

        protected override void InitializeConstraintsReferences()
        {
            // Each block is skipped when its prismatic is unassigned, and the matching controllers
            // then stay null.
            if (BoomPrismatic)
            {
                _boomSpeedController = GetTargetSpeedController(BoomPrismatic);
                _boomLockController = GetLockController(BoomPrismatic);
                _boomNativePrismatic = InitializeNativePrismatic(BoomPrismatic);
                _boomRangeController = BoomPrismatic.GetController<RangeController>();
            }

            if (BucketPrismatic)
            {
                _bucketSpeedController = GetTargetSpeedController(BucketPrismatic);
                _bucketLockController = GetLockController(BucketPrismatic);
                _bucketNativePrismatic = InitializeNativePrismatic(BucketPrismatic);
                _bucketRangeController = BucketPrismatic.GetController<RangeController>();
            }

            // Set even when neither prismatic is assigned.
            _init = true;
        }

        protected override void LockConstraints()
        {
            LockBoom();
            LockBucket();
        }

        protected override void SetConstraintsSpeed()
        {
            // While hydraulically locked, neither cylinder is touched, so each keeps whatever
            // speed or lock it had.
            if (IsHydraulicLocked())
                return;

            SetBoomSpeed();
            SetBucketSpeed();
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            ResetConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
        }

        /// <summary>
        /// Decision order: engine off locks; a running kickout takes over; floating only listens
        /// for a positive command; otherwise a nonzero command drives the boom unless it is at a
        /// range limit and pushing further. For example, at Range.Max a command of +0.3 locks the
        /// boom, while -0.3 drives it back down.
        /// </summary>
        private void SetBoomSpeed()
        {
            if (engineOn)
            {
                if (!IsKickoutBoomTopWorking() && !IsKickoutBoomBottomWorking())
                {
                    if (!FloatingMode)
                    {
                        if (HasValue(NormalizedBoomSpeedCmd))
                        {
                            if (!IsConstraintOnMaxRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController) 
                                && !IsConstraintOnMinRange(BoomPrismatic, NormalizedBoomSpeedCmd, _boomRangeController))
                            {
                                SetBoom(NormalizedBoomSpeedCmd);
                            }
                            else
                            {
                                LockBoom();
                            }

                        }
                        else
                        {
                            LockBoom();
                        }
                    }
                    else //Floating Mode
                    {
                        // Only a positive command leaves floating mode, and normal control resumes
                        // on the next call; zero or negative commands keep the boom floating.
                        if (NormalizedBoomSpeedCmd > 0)
                            FloatingModeEnabled(false);
                    }
                }
                else
                {
                    KickoutBoomController();
                }
            }
            else
            {
                LockBoom();
            }
        }

        /// <summary>
        /// Follows the same order as SetBoomSpeed, but with no floating branch.
        /// </summary>
        private void SetBucketSpeed()
        {
            if (engineOn)
            {
                if (!IsKickoutBucketTopWorking() && !IsKickoutBucketBottomWorking())
                {
                        if (HasValue(NormalizedBucketSpeedCmd))
                        {
                            if (!IsConstraintOnMaxRange(BucketPrismatic, NormalizedBucketSpeedCmd, _bucketRangeController) 
                                && !IsConstraintOnMinRange(BucketPrismatic, NormalizedBucketSpeedCmd, _bucketRangeController))
                            {
                                SetBucket(NormalizedBucketSpeedCmd);
                            }
                        else
                        {
                            LockBucket();
                        }
                    }
                    else
                    {
                        LockBucket();
                    }
                }
                else
                {
                    KickoutBucketController();
                }
            }
            else
            {
                LockBucket();
            }
        }

        private void LockBoom()
        {
            // An already engaged lock returns early, so calling this on every step does not
            // re-lock the boom. Enable is the AGX controller flag and enabled is the Unity
            // component flag, so both must be on.
            if (_boomLockController.Enable)
                return;

            if (!_boomLockController.enabled)
                _boomLockController.enabled = true;

            LockConstraint(BoomPrismatic, _boomSpeedController, _boomLockController);
            _boomActive = false;
        }

        private void LockBucket()
        {
            // Same early return and two-flag handling as LockBoom, for the bucket.
            if (_bucketLockController.Enable)
                return;

            if (!_bucketLockController.enabled)
                _bucketLockController.enabled = true;

            LockConstraint(BucketPrismatic, _bucketSpeedController, _bucketLockController);
            _bucketActive = false;
        }

        /// <summary>
        /// Checks if the loader is floating.
        /// </summary>
        /// <returns></returns>
        public bool IsFloatingModeEnabled()
        {
            return FloatingMode;
        }

        /// <summary>
        /// Turns the floating mode on or off;
        /// </summary>
        /// <param name="value"></param>
        public void FloatingModeEnabled(bool value)
        {
            // Repeated calls with the same value do nothing. Entering floating mode shuts off the
            // boom controllers and cancels any boom kickout. Leaving it re-enables range and speed
            // control at speed 0, while the lock stays off until LockBoom runs.
            if (FloatingMode == value)
                return;

            FloatingMode = value;
            if (FloatingMode)
            {
                BoomPrismaticForceDisable();
                KickoutBoomTopModeActive = false;
                KickoutBoomBottomModeActive = false;
            }
            else
            {
                BoomPrismaticForceEnable();
            }
        }

        #region Boom Controller
        private void BoomPrismaticForceEnable()
        {
            _boomRangeController.Enable = true;
            _boomSpeedController.Enable = true;
            _boomSpeedController.Speed = 0f;
        }

        /// <summary>
        /// Speed is zeroed before the controllers are disabled, and the lock component is switched
        /// off as well, so no controller acts on the boom.
        /// </summary>
        private void BoomPrismaticForceDisable()
        {
            _boomSpeedController.Speed = 0f;
            _boomRangeController.Enable = false;
            _boomSpeedController.Enable = false;
            _boomLockController.Enable = false;
            if (_boomLockController.enabled)
                _boomLockController.enabled = false;
        }
        #endregion

        #region Kickout System Methods
        public void SetKickoutBoomButtonActive(bool value)
        {
            // The early return keeps repeated calls from cancelling modes; switching the button
            // off cancels both boom kickout modes but keeps the saved angles.
            if (KickoutBoomButtonActive == value)
                return;

            KickoutBoomButtonActive = value;
            if (!KickoutBoomButtonActive)
                DeactivateKickoutBoomTopAndBottomMode();
        }

        /// <summary>
        /// With the button on, this starts a top kickout only when a top angle is saved; with the
        /// button off, it enters floating mode instead. Starting a kickout also leaves floating
        /// mode, disables the lock component and clears the reached flag.
        /// </summary>
        public void ActivateKickoutBoomTopOrFloatingMode()
        {
            if (KickoutBoomButtonActive)
            {
                if (!float.IsNaN(KickoutBoomTopPosSaved))
                {
                    if (_boomLockController.enabled)
                        _boomLockController.enabled = false;

                    boomReachedPosition = false;

                    KickoutBoomTopModeActive = true;
                    KickoutBoomBottomModeActive = false;
                    FloatingModeEnabled(false);
                }
            }
            else
            {
                FloatingModeEnabled(true);
            }
        }

        public void ActivateKickoutBoomBottomMode()
        {
            // Does nothing unless the button is on and a bottom angle is saved.
            if (KickoutBoomButtonActive && !float.IsNaN(KickoutBoomBottomPosSaved))
            {
                if (_boomLockController.enabled)
                    _boomLockController.enabled = false;

                boomReachedPosition = false;

                KickoutBoomBottomModeActive = true;
                KickoutBoomTopModeActive = false;
                FloatingModeEnabled(false);
            }
        }

        public void DeactivateKickoutBoomTopAndBottomMode()
        {
            KickoutBoomTopModeActive = false;
            KickoutBoomBottomModeActive = false;
        }

        public void SaveKickoutBoomPos()
        {
            if (KickoutBoomButtonActive)
            {
                // Midpoint of the range controller span; for a range of -0.2 to 0.6 it is 0.2.
                var rangeMedium = (_boomRangeController.Range.Max + _boomRangeController.Range.Min) / 2;
                // BoomValue is mapped from the _boomMinValue to _boomMaxValue span onto the range
                // span; a result at or above the midpoint fills the top slot, and a result below
                // it fills the bottom slot.
                if (MathUtils.Scale(BoomValue, _boomMinValue, _boomMaxValue, _boomRangeController.Range.Min, _boomRangeController.Range.Max) >= rangeMedium)
                {
                    SaveKickoutBoomTopPos();
                }
                else
                {
                    SaveKickoutBoomBottomPos();
                }
            }
        }

        public void SaveKickoutBoomTopPos()
        {
            KickoutBoomTopPosSaved = BoomValue;
        }

        private void SaveKickoutBoomBottomPos()
        {
            KickoutBoomBottomPosSaved = BoomValue;
        }

        /// <summary>
        /// A kickout runs only when the button is on, its mode is set and its angle has been saved.
        /// </summary>
        private bool IsKickoutBoomTopWorking() => KickoutBoomButtonActive && KickoutBoomTopModeActive && !float.IsNaN(KickoutBoomTopPosSaved);

        private bool IsKickoutBoomBottomWorking() => KickoutBoomButtonActive && KickoutBoomBottomModeActive && !float.IsNaN(KickoutBoomBottomPosSaved);

        private void KickoutBoomController()
        {
            if (IsKickoutBoomTopWorking())
                KickoutBoomGoToTarget(KickoutBoomTopPosSaved);
            else if (IsKickoutBoomBottomWorking())
                KickoutBoomGoToTarget(KickoutBoomBottomPosSaved);
        }

        /// <summary>
        /// The speed is eased across the move. For a start of 10 and a target of 50, the total is
        /// 40; at 20 the progress is 0.25, smoothT is 0.75 and the speed is 0.1 + 0.25 × 0.75 =
        /// 0.2875. At 30 it peaks at 0.35, and at the start it is the 0.1 minimum, which gets the
        /// boom moving. Past the target, the progress clamps to 1 and the minimum speed pushes
        /// back.
        /// </summary>
        private void KickoutBoomGoToTarget(float boomTarget)
        {
            if (BoomValue != boomTarget && !boomReachedPosition)
            {
                float diff = boomTarget - BoomValue;
                float distance = Mathf.Abs(diff);
                float direction = Mathf.Sign(diff); //Direction to move.

                // Initialize starting position if not set:
                if (boomStartValue < 0f)
                    boomStartValue = BoomValue;

                // If close enough, snap to target & stop:
                if (distance < 1f)
                {
                    // The next call goes to the else branch, which ends the kickout and locks the
                    // boom.
                    boomReachedPosition = true;
                    boomStartValue = -1f;
                }
                // Else, kickout with eased speed:
                else
                {
                    float totalDistance = Mathf.Abs(boomTarget - boomStartValue);

                    //Normalize progress between 0 and 1:
                    float progress = Mathf.Clamp01(Mathf.Abs(BoomValue - boomStartValue) / totalDistance);
                    float smoothT = 4 * progress * (1f - progress); //Curve peaks at 0.5
                    float minSpeed = 0.1f;
                    float maxSpeed = kickoutBoomSpeed;
                    float blendedSpeed = Mathf.Lerp(minSpeed, maxSpeed, smoothT);
                    float signedSpeed = direction * blendedSpeed;

                    // LockBoom may have engaged the lock earlier, so it is released on every step
                    // of the move.
                    _boomLockController.Enable = false;
                    _boomActive = true;
                    // Both multipliers are 1, so kickout speed ignores boomMod and RPMmod.
                    SetPrismaticSpeed(_boomNativePrismatic, _boomSpeedController, signedSpeed, 1f, 1f);
                }
            }
            else
            {
                DeactivateKickoutBoomTopAndBottomMode();
                LockBoom();
                // Cleared so that the next kickout records a fresh start angle.
                boomStartValue = -1f;  // reset progress
            }
        }
        #endregion

        #region Kickout System Methods for Bucket
        public void SetKickoutBucketButtonActive(bool value)
        {
            // There is no early return here, so setting false again still cancels the bucket
            // modes.
            KickoutBucketButtonActive = value;
            if (!KickoutBucketButtonActive)
                DeactivateKickoutBucketTopAndBottomMode();
        }

        public void ActivateKickoutBucketTopOrFloatingMode()
        {
            // Unlike the boom, bucket activation also clears the AGX lock flag and never touches
            // floating mode.
            if (KickoutBucketButtonActive && KickoutBucketTopPosSaved != float.NaN)
            {
                if (_bucketLockController.enabled)
                    _bucketLockController.enabled = false;

                if (_bucketLockController.Enable)
                    _bucketLockController.Enable = false;

                bucketReachedPosition = false;

                KickoutBucketTopModeActive = true;
                KickoutBucketBottomModeActive = false;
            }
        }

        public void ActivateKickoutBucketBottomMode()
        {
            if (KickoutBucketButtonActive && KickoutBucketTopPosSaved != float.NaN)
            {
                if (_bucketLockController.enabled)
                    _bucketLockController.enabled = false;

                if (_bucketLockController.Enable)
                    _bucketLockController.Enable = false;

                bucketReachedPosition = false;

                KickoutBucketBottomModeActive = true;
                KickoutBucketTopModeActive = false;
            }
        }

        public void DeactivateKickoutBucketTopAndBottomMode()
        {
            KickoutBucketTopModeActive = false;
            KickoutBucketBottomModeActive = false;
        }

        /// <summary>
        /// Always saves into the top slot.
        /// </summary>
        public void SaveKickoutBucketPos()
        {
            if (KickoutBucketButtonActive)
                SaveKickoutBucketTopPos();
        }

        public void SaveKickoutBucketTopPos()
        {
            KickoutBucketTopPosSaved = BucketValue;
        }

        private void SaveKickoutBucketBottomPos()
        {
            KickoutBucketBottomPosSaved = BucketValue;
        }

        private bool IsKickoutBucketTopWorking() => KickoutBucketButtonActive && KickoutBucketTopModeActive && !float.IsNaN(KickoutBucketTopPosSaved);
        private bool IsKickoutBucketBottomWorking() => KickoutBucketButtonActive && KickoutBucketBottomModeActive && !float.IsNaN(KickoutBucketTopPosSaved);

        private void KickoutBucketController()
        {
            // Both the top and bottom modes drive toward KickoutBucketTopPosSaved.
            if (IsKickoutBucketTopWorking() || IsKickoutBucketBottomWorking())
            {
                KickoutBucketGoToTarget(KickoutBucketTopPosSaved);
            }
        }

        /// <summary>
        /// Speed falls linearly with distance. At 10 or more units away it is kickoutBucketSpeed;
        /// at 4 away, normalizedDistance is 0.4 and the speed is 0.1 + 0.25 × 0.4 = 0.2. After 2
        /// seconds without arriving, the move is marked reached, so the next call locks the bucket.
        /// </summary>
        private void KickoutBucketGoToTarget(float bucketTarget)
        {
            if (BucketValue != bucketTarget && !bucketReachedPosition)
            {
                // Track starting time when beginning movement:
                if (bucketStartTime < 0f)
                    bucketStartTime = Time.time;

                // Prevent endless movement when target cannot be reached:
                if (Time.time - bucketStartTime > maxBucketTimeout)
                {
                    Debug.LogWarning("Bucket movement timeout: target unreachable with current arm position.");
                    bucketReachedPosition = true;
                    bucketStartTime = -1f;
                    return;
                }
                float diff = bucketTarget - BucketValue;
                float distance = Mathf.Abs(diff);
                float direction = Mathf.Sign(diff); //Direction to move.

                // If close enough, snap to target & stop:
                if (distance < 1f)
                {
                    bucketReachedPosition = true;
                    bucketStartTime = -1f;
                }
                // Else, kickout at linear speed:
                else
                {
                    float fullSpeedThreshold = 10f;
                    float minSpeed = 0.1f;
                    float maxSpeed = kickoutBucketSpeed;
                    float normalizedDistance = Mathf.Clamp01(distance / fullSpeedThreshold);
                    float lerpedSpeed = Mathf.Lerp(minSpeed, maxSpeed, normalizedDistance);
                    float signedSpeed = direction * lerpedSpeed;

                    // The lock flag is not cleared here; the activation methods cleared it before
                    // the move began.
                    _bucketActive = true;
                    SetPrismaticSpeed(_bucketNativePrismatic, _bucketSpeedController, signedSpeed, 1f, 1f);
                }
            }
            else
            {
                DeactivateKickoutBucketTopAndBottomMode();
                LockBucket();
                bucketStartTime = -1f;
            }
        }
        #endregion

        /// <summary>
        /// For example, a bucket at -40 (above -50) with a boom at 80 (above 75) counts as the
        /// unloading position.
        /// </summary>
        public bool IsUnloadingPosition => BucketValue > MinThresholdUnloadingPositionForBucket && BoomValue > MinThresholdUnloadingPositionForBoom;
        /// <summary>
        /// True when the bucket is below -65 while the boom is above 75.
        /// </summary>
        public bool IsUnloading => BucketValue < MinThresholdInLoadingForBucket && BoomValue > MinThresholdUnloadingPositionForBoom;

        #region FloatingMethods
        /// <summary>
        /// Sets the highest value of the bucket range controller from the current boom position.
        /// </summary>
        public void SetBucketRangeByBoom()
        {
            // Keeps the current minimum and replaces only the maximum with the curve's value for
            // the present boom angle.
            _bucketRangeController.Range = new RangeReal(_bucketRangeController.Range.Min, bucketMaxRangeCurve.Evaluate(BoomValue));
        }
        #endregion

        protected override float CalculateSpeed(float desiredSpeed, float currentSpeed, float maxAcceleration)
        {
            // Returns the desired speed unchanged, with no ramp from currentSpeed and no use of
            // maxAcceleration.
            return desiredSpeed;
        }

        #region Constraints

        public bool IsBoomInRange()
        {
            return IsConstraintInRange(BoomPrismatic, _boomRangeController);
        }

        public bool IsBucketInRange()
        {
            return IsConstraintInRange(BucketPrismatic, _bucketRangeController);
        }

        private bool IsConstraintOnMaxRange(AGXUnity.Constraint constraint, float input, RangeController rangeController)
        {
            // True only when the angle is at or past Max and the input pushes further, so a
            // command back out of the limit is still allowed.
            if (rangeController.Range.Max <= constraint.GetCurrentAngle() && input > 0)
            {
                return true;
            }
            return false;
        }

        private bool IsConstraintOnMinRange(AGXUnity.Constraint constraint, float input, RangeController rangeController)
        {
            // The mirror case: at or below Min with a negative input.
            if (rangeController.Range.Min >= constraint.GetCurrentAngle() && input < 0)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
