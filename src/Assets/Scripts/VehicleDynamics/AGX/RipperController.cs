/*
 * Drives a ripper's lift and tilt prismatic actuators from normalized speed commands through
 * AGXUnity constraint controllers. InitializeConstraintsReferences caches the target-speed, lock
 * and range controllers and the native prismatics of whichever constraints are assigned, then sets
 * _init. On each SetConstraintsSpeed pass, each command goes either to SetRipperLift or
 * SetRipperTilt, which release the lock and set a scaled speed, or to the matching Lock method,
 * which hands the joint to its lock controller. The active flags record which of these happened
 * last. The previous command of each joint is kept, so a change of direction first passes through
 * a locked pass.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class RipperController : MachineryAGXController, IRipperAGX
    {
        /// <summary>
        /// Actuated prismatics; the controllers below are read from them and stay null for one that
        /// is unassigned.
        /// </summary>
        [SerializeField] private AGXUnity.Constraint RipperLiftPrismatic;
        [SerializeField] private AGXUnity.Constraint RipperTiltPrismatic;
        /// <summary>
        /// Hinges read only for the reported lift and tilt angles.
        /// </summary>
        [SerializeField] private AGXUnity.Constraint _ripperLiftHinge;
        [SerializeField] private AGXUnity.Constraint _ripperTiltHinge;

        private AGXUnity.TargetSpeedController _ripperLiftSpeedController;
        private AGXUnity.TargetSpeedController _ripperTiltSpeedController;
        private AGXUnity.LockController _ripperLiftLockController;
        private AGXUnity.LockController _ripperTiltLockController;
        private agx.Prismatic _ripperLiftNativePrismatic;
        private agx.Prismatic _ripperTiltNativePrismatic;
        private AGXUnity.RangeController _ripperLiftRangeController;
        private AGXUnity.RangeController _ripperTiltRangeController;

        private bool _ripperLiftActive;
        private bool _ripperTiltActive;

        /// <summary>
        /// Per-joint speed factors, passed together with the base RPMmod to SetPrismaticSpeed.
        /// </summary>
        [SerializeField] private float ripperLiftMod = 0.8f;
        [SerializeField] private float ripperTiltMod = 0.8f;

        public float NormalizedRipperLiftSpeedCmd { get; set; }
        public float NormalizedRipperTiltSpeedCmd { get; set; }
        public bool InputsBlocked { get; set; }


        /// <summary>
        /// True only while the lift was last driven rather than locked and the base range check
        /// still passes.
        /// </summary>
        public bool IsRipperLiftActive
        {
            get { return _ripperLiftActive && IsRipperLiftInRange(); }
        }

        public bool IsRipperTiltActive
        {
            get { return _ripperTiltActive && IsRipperTiltInRange(); }
        }


        /// <summary>
        /// Lift hinge angle with its sign flipped; 0 when the lift prismatic is not assigned.
        /// </summary>
        public float LiftValue
        {
            get
            {
                if (RipperLiftPrismatic == null) return 0;
                return -GetHingeDegrees(_ripperLiftHinge);
            }
        }

        public float TiltValue
        {
            get
            {
                if (RipperTiltPrismatic == null) return 0;
                return -GetHingeDegrees(_ripperTiltHinge);
            }
        }
        
        /// <summary>
        /// Commands from the previous speed pass, compared by sign with the current ones to catch
        /// direction changes.
        /// </summary>
        private float lastRipperLiftValue;
        private float lastRipperTiltValue;

        /// <summary>
        /// The lock is disabled first so the target speed controller alone moves the joint; the
        /// lift stays marked active until the next lock.
        /// </summary>
        public void SetRipperLift(float value)
        {
            _ripperLiftLockController.Enable = false;
            SetPrismaticSpeed(_ripperLiftNativePrismatic, _ripperLiftSpeedController, value, ripperLiftMod, RPMmod);
            _ripperLiftActive = true;
        }

        public void SetRipperTilt(float value)
        {
            _ripperTiltLockController.Enable = false;
            SetPrismaticSpeed(_ripperTiltNativePrismatic, _ripperTiltSpeedController, value, ripperTiltMod, RPMmod);
            _ripperTiltActive = true;
        }

        /// <summary>
        /// Only assigned constraints get their controllers cached; _init is set even when neither
        /// is.
        /// </summary>
        protected override void InitializeConstraintsReferences()
        {
            //Get Target Speed Controller + Lock Controller
            if (RipperLiftPrismatic)
            {
                _ripperLiftSpeedController = GetTargetSpeedController(RipperLiftPrismatic);
                _ripperLiftLockController = GetLockController(RipperLiftPrismatic);
                _ripperLiftNativePrismatic = InitializeNativePrismatic(RipperLiftPrismatic);
                _ripperLiftRangeController =
                    RipperLiftPrismatic.GetController<AGXUnity.RangeController>(AGXUnity.Constraint.ControllerType
                        .RANGE);
            }

            if (RipperTiltPrismatic)
            {
                _ripperTiltSpeedController = GetTargetSpeedController(RipperTiltPrismatic);
                _ripperTiltLockController = GetLockController(RipperTiltPrismatic);
                _ripperTiltNativePrismatic = InitializeNativePrismatic(RipperTiltPrismatic);
                _ripperTiltRangeController =
                    RipperTiltPrismatic.GetController<AGXUnity.RangeController>(AGXUnity.Constraint.ControllerType
                        .RANGE);
            }

            _init = true;
        }

        

        protected override void LockConstraints()
        {
            LockRipperLift();
            LockRipperTilt();
        }

        

        /// <summary>
        /// Base-class hook that decides, lift first and then tilt, whether each joint moves or
        /// locks this pass.
        /// </summary>
        protected override void SetConstraintsSpeed()
        {
            
            SetRipperLiftSpeed();
            SetRipperTiltSpeed();
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(RipperLiftPrismatic, _ripperLiftSpeedController, _ripperLiftLockController);
            ResetConstraint(RipperTiltPrismatic, _ripperTiltSpeedController, _ripperTiltLockController);
        }


        /// <summary>
        /// Skips LockConstraint while the lock is already enabled, so it runs once per change from
        /// moving to held; clears the active flag.
        /// </summary>
        private void LockRipperLift()
        {
            if (_ripperLiftLockController.Enable)
            {
                return;
            }

            LockConstraint(RipperLiftPrismatic, _ripperLiftSpeedController, _ripperLiftLockController);
            _ripperLiftActive = false;
        }

        private void LockRipperTilt()
        {
            // The tilt joint is optional; nothing is locked when it is not assigned.
            if (RipperTiltPrismatic == null)
                return;

            if (_ripperTiltLockController.Enable)
            {
                return;
            }

            LockConstraint(RipperTiltPrismatic, _ripperTiltSpeedController, _ripperTiltLockController);
            _ripperTiltActive = false;
        }

        /// <summary>
        /// Moves the lift only when the engine is on, HasValue accepts the command, its sign
        /// matches the last pass and neither range check reports the joint at a limit in the
        /// command's direction; otherwise locks it.
        /// </summary>
        private void SetRipperLiftSpeed()
        {
            // Mathf.Sign returns 1 for 0, so a zero last command counts as positive. Example: last
            // 0.5, now -0.5 gives 1 against -1, so this pass locks; -0.5 is stored and the next
            // -0.5 moves the joint.
            var lastValueSign = Mathf.Sign(lastRipperLiftValue);

            if (engineOn && HasValue(NormalizedRipperLiftSpeedCmd) &&
                lastValueSign == Mathf.Sign(NormalizedRipperLiftSpeedCmd) &&
                !IsConstraintOnMaxRange(RipperLiftPrismatic, NormalizedRipperLiftSpeedCmd, _ripperLiftRangeController) &&
                !IsConstraintOnMinRange(RipperLiftPrismatic, NormalizedRipperLiftSpeedCmd, _ripperLiftRangeController))
            {
                SetRipperLift(NormalizedRipperLiftSpeedCmd);
            }
            else
            {
                LockRipperLift();
            }

            // Stored on both branches, so the sign check always compares with the previous pass.
            lastRipperLiftValue = NormalizedRipperLiftSpeedCmd;
        }

        /// <summary>
        /// Same rule as SetRipperLiftSpeed, applied to the tilt joint and its own last command.
        /// </summary>
        private void SetRipperTiltSpeed()
        {
            var lastValueSign = Mathf.Sign(lastRipperTiltValue);
            if (engineOn && HasValue(NormalizedRipperTiltSpeedCmd) &&
                lastValueSign == Mathf.Sign(NormalizedRipperTiltSpeedCmd) &&
                !IsConstraintOnMaxRange(RipperTiltPrismatic, NormalizedRipperTiltSpeedCmd, _ripperTiltRangeController) &&
                !IsConstraintOnMinRange(RipperTiltPrismatic, NormalizedRipperTiltSpeedCmd, _ripperTiltRangeController)
            )
                SetRipperTilt(NormalizedRipperTiltSpeedCmd);
            else
            {
                LockRipperTilt();
            }

            lastRipperTiltValue = NormalizedRipperTiltSpeedCmd;
        }


        private bool IsRipperLiftInRange()
        {
            return IsConstraintInRange(RipperLiftPrismatic, _ripperLiftRangeController);
        }


        private bool IsRipperTiltInRange()
        {
            return IsConstraintInRange(RipperTiltPrismatic, _ripperTiltRangeController);
        }
    }
}
