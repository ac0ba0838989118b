/*
 * Drives a dozer blade's AGX joints from normalized speed commands and reports the blade's joint
 * angles and the shovel's dead-load statistics. InitializeConstraintsReferences caches, for each
 * assigned constraint, its target-speed and lock controllers and its native joint, plus a range
 * controller for lift, tilt and rotation. Each SetConstraintsSpeed pass then either drives an axis
 * or locks it. Lift, tilt and rotation follow the continuous Normalized*SpeedCmd values.
 * Inclination instead moves at a fixed speed toward one of three presets chosen by
 * SelectBladeInclinationByButton. OnUpdate samples the shovel's dead-load fraction and keeps a
 * running average of the nonzero samples.
 */
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.IO;
using AGXUnity.Model;
using UnityEngine;
using VehicleFactory;

namespace VehicleDynamics.AGX
{
    public class DozerBladeController : MachineryAGXController, IDozerBlade
    {
        VehicleFactory.IVehicleConfigurationParserService _vehicleConfigurationService;

        #region Serialize Fields
        /// <summary>
        /// Any of these constraints may be left unassigned; the matching controllers and native
        /// joints then stay null and the matching value property reads 0.
        /// </summary>
        [SerializeField] Constraint BladeLiftPrismatic; 
        [SerializeField] Constraint BladeTiltHinge;
        [SerializeField] Constraint BladeRotationHinge;
        [SerializeField] Constraint BladeInclinationHinge;
        [SerializeField] Constraint _ripperLiftHinge;
        
        /// <summary>
        /// Preset inclination targets, chosen by SelectBladeInclinationByButton modes 2, 0 and 1,
        /// and compared against InclinationValue, so they use its negated-angle sign.
        /// </summary>
        [SerializeField] float bladeBackInclination;
        [SerializeField] float bladeCentralInclination;
        [SerializeField] float bladeFrontInclination;
        /// <summary>
        /// Target that SetBladeInclination drives toward; it stays 0 until a button selection
        /// assigns a preset.
        /// </summary>
        private float _selectedInclinationValue;
        
        
        [SerializeField] DeformableTerrainShovel _bladeShovel;
        /// <summary>
        /// Cached in Init; OnUpdate reads it each frame, so Init must run before the first update.
        /// </summary>
        private agxTerrain.Shovel _bladeShovelNative;
        
        /// <summary>
        /// Lift, tilt and rotation pass these to SetPrismaticSpeed/SetHingeSpeed together with
        /// RPMmod; bladeInclinationMod is used directly as the fixed inclination speed magnitude.
        /// </summary>
        [SerializeField] float bladeLiftMod = 0.8f;
        [SerializeField] float bladeTiltMod = 0.8f;
        [SerializeField] float bladeRotationMod = 0.8f;
        [SerializeField] float bladeInclinationMod = 0.8f;
        #endregion

        #region Controllers
        private TargetSpeedController _bladeLiftSpeedController;
        private TargetSpeedController _bladeTiltSpeedController;
        private TargetSpeedController _bladeRotationSpeedController;
        private TargetSpeedController _bladeInclinationSpeedController;

        private LockController _bladeLiftLockController;
        private LockController _bladeTiltLockController;
        private LockController _bladeRotationLockController;
        private LockController _bladeInclinationLockController;

        private agx.Prismatic _bladeLiftNativePrismatic;
        private agx.Hinge _bladeTiltNativeHinge;
        private agx.Hinge _bladeRotationNativeHinge;
        private agx.Hinge _bladeInclinationNativeHinge;
        
        
        /// <summary>
        /// Used to stop motion at a joint limit in the commanded direction; inclination has no
        /// range controller.
        /// </summary>
        private RangeController _bladeLiftRangeController;
        private RangeController _bladeTiltRangeController;
        private RangeController _bladeRotationRangeController;

        #endregion
        
        #region Controller States
        /// <summary>
        /// Set true whenever an axis is driven and cleared when its Lock* method actually locks it;
        /// the IsBlade*Active properties also require the joint to be in range.
        /// </summary>
        private bool _bladeLiftActive;
        private bool _bladeTiltActive;
        private bool _bladeRotationActive;
        private bool _bladeInclinationActive;
        /// <summary>
        /// While true, SetBladeInclination locks the hinge instead of moving it;
        /// SelectBladeInclinationByButton clears it and the approach sets it again once within 0.5
        /// of the target.
        /// </summary>
        private bool _inclinationReachedPosition = true;

        #endregion

        #region Wrappers
        /// <summary>
        /// Read on every SetConstraintsSpeed pass; whether a value counts as a command is decided
        /// by HasValue.
        /// </summary>
        public float NormalizedBladeLiftSpeedCmd { get; set; }
        public float NormalizedBladeTiltSpeedCmd { get; set; }
        public float NormalizedBladeRotationSpeedCmd { get; set; }
        public bool InputsBlocked { get; set; }

        #endregion

        #region States
        /// <summary>
        /// Previous pass's command. An axis is driven only when the new command has the same sign
        /// as this one, so a sign change locks the axis for one pass. Because Mathf.Sign(0) is 1,
        /// going from 0 to -0.3 also locks once: Sign(0)=1 differs from Sign(-0.3)=-1, and on the
        /// next pass the stored -0.3 allows motion.
        /// </summary>
        private float lastBladeLiftValue;
        private float lastBladeTiltValue;
        private float lastBladeRotationValue;

        public float LiftValue
        {
            get
            {
                if(BladeLiftPrismatic != null)
                {
                  return -GetHingeDegrees(_ripperLiftHinge);
                }

                return 0f;
            }
        }

        /// <summary>
        /// Negated hinge angle, or 0 when the tilt hinge is unassigned.
        /// </summary>
        public float TiltValue
        {
            get
            {
                if (BladeTiltHinge != null)
                {
                    return -GetHingeDegrees(BladeTiltHinge);
                }

                return 0f;
            }
        }

        public float RotationValue
        {
            get
            {
                if (BladeRotationHinge != null)
                {
                    return -GetHingeDegrees(BladeRotationHinge);
                }

                return 0f;
            }
        }

        public float InclinationValue
        {
            get
            {
                if(BladeInclinationHinge != null)
                {
                    return -GetHingeDegrees(BladeInclinationHinge);

                }

                return 0f;
            }
        }

        /// <summary>
        /// True only while the axis was last driven rather than locked and its range controller
        /// reports the joint within range.
        /// </summary>
        public bool IsBladeLiftActive
        {
            get
            {
                return _bladeLiftActive && IsBladeLiftInRange();
            }
        }

        public bool IsBladeTiltActive
        {
            get
            {
                return _bladeTiltActive && IsBladeTiltInRange();
            }
        }

        public bool IsBladeRotationActive
        {
            get
            {
                return _bladeRotationActive && IsBladeRotationInRange();
            }
        }

        /// <summary>
        /// Dead load fraction of the blade
        /// </summary>
        private float _deadLoadFraction;
        /// <summary>
        /// Accumulators for DeadLoadAverage; they are never reset here, so the average covers every
        /// loaded frame since the component started.
        /// </summary>
        private int _deadLoadCount;
        private float _deadLoadTotal;
        private float _deadLoadAverage;

        public float DeadLoadFraction { get => _deadLoadFraction; }
        public float DeadLoadAverage { get => _deadLoadAverage; }
        #endregion

        public override void Init()
        {
            base.Init();

            _bladeShovelNative = _bladeShovel.Native;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Sampled each update from the native shovel.
            _deadLoadFraction = (float)_bladeShovelNative.getDeadLoadFraction();
            
            // Zero samples are skipped, so the average covers loaded frames only: samples 0.2, 0,
            // 0.4 give total 0.6, count 2 and average 0.3.
            if (_deadLoadFraction > 0)
            {
                _deadLoadTotal += _deadLoadFraction;
                _deadLoadCount++;

                _deadLoadAverage = _deadLoadTotal / _deadLoadCount;
            }
            
        }

        #region Public Methods

        /// <summary>
        /// Performs no engine, sign or range checks itself; SetBladeLiftSpeed checks these before
        /// calling it.
        /// </summary>
        public void SetBladeLift(float value)
        {
            // The lock is disabled so it does not hold the joint in place while the speed
            // controller drives it.
            _bladeLiftLockController.Enable = false;
            SetPrismaticSpeed(_bladeLiftNativePrismatic, _bladeLiftSpeedController, value,
                bladeLiftMod, RPMmod);

            _bladeLiftActive = true;
        }

        public void SetBladeTilt(float value)
        {
            _bladeTiltLockController.Enable = false;
            SetHingeSpeed(_bladeTiltNativeHinge, _bladeTiltSpeedController, value,
                bladeTiltMod, RPMmod);

            _bladeTiltActive = true;
        }

        public void SetBladeRotation(float value)
        {
            _bladeRotationLockController.Enable = false;
            SetHingeSpeed(_bladeRotationNativeHinge, _bladeRotationSpeedController, value,
                bladeRotationMod, RPMmod);

            _bladeRotationActive = true;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each block runs only when its constraint is assigned. _init is set even if none are.
        /// </summary>
        protected override void InitializeConstraintsReferences()
        {
            //Blade Lift
            if (BladeLiftPrismatic)
            {
                _bladeLiftSpeedController = GetTargetSpeedController(BladeLiftPrismatic);
                _bladeLiftLockController = GetLockController(BladeLiftPrismatic);
                _bladeLiftNativePrismatic = InitializeNativePrismatic(BladeLiftPrismatic);

                _bladeLiftRangeController = BladeLiftPrismatic.GetController<RangeController>();
            }

            //Blade Tilt
            if (BladeTiltHinge)
            {
                _bladeTiltSpeedController = GetTargetSpeedController(BladeTiltHinge);
                _bladeTiltLockController = GetLockController(BladeTiltHinge);
                _bladeTiltNativeHinge = InitializeNativeHinge(BladeTiltHinge);

                _bladeTiltRangeController = BladeTiltHinge.GetController<RangeController>();
            }

            //Blade Rotation
            if (BladeRotationHinge)
            {
                _bladeRotationSpeedController = GetTargetSpeedController(BladeRotationHinge);
                _bladeRotationLockController = GetLockController(BladeRotationHinge);
                _bladeRotationNativeHinge = InitializeNativeHinge(BladeRotationHinge);

                _bladeRotationRangeController = BladeRotationHinge.GetController<RangeController>();
            }

            //Blade Inclination
            if (BladeInclinationHinge)
            {
                _bladeInclinationSpeedController = GetTargetSpeedController(BladeInclinationHinge);
                _bladeInclinationLockController = GetLockController(BladeInclinationHinge);
                _bladeInclinationNativeHinge = InitializeNativeHinge(BladeInclinationHinge);
            }
            
            _init = true;
        }

        /// <summary>
        /// Locks all four axes; each Lock* call returns early when that axis has no lock controller
        /// or is already locked.
        /// </summary>
        protected override void LockConstraints()
        {
            LockBladeLift();
            LockBladeTilt();
            LockBladeRotation();
            LockBladeInclination();
        }

        protected override void SetConstraintsSpeed()
        {
            SetBladeLiftSpeed();
            SetBladeTiltSpeed();
            SetBladeRotationSpeed();
            SetBladeInclinationSpeed();
        }

        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(BladeLiftPrismatic, _bladeLiftSpeedController, _bladeLiftLockController);
            ResetConstraint(BladeTiltHinge, _bladeTiltSpeedController, _bladeTiltLockController);
            ResetConstraint(BladeRotationHinge, _bladeRotationSpeedController, _bladeRotationLockController);
            ResetConstraint(BladeInclinationHinge, _bladeInclinationSpeedController, _bladeInclinationLockController);
        }

        #endregion

        #region Private Methods
        private void LockBladeLift()
        {
            // The guard keeps an unassigned axis from being touched and avoids relocking an
            // already locked joint on every pass.
            if (_bladeLiftLockController == null || _bladeLiftLockController.Enable)
                return;

            LockConstraint(BladeLiftPrismatic, _bladeLiftSpeedController, _bladeLiftLockController);
            _bladeLiftActive = false;
        }

        private void LockBladeTilt()
        {
            if (_bladeTiltLockController == null || _bladeTiltLockController.Enable)
                return;

            LockConstraint(BladeTiltHinge, _bladeTiltSpeedController, _bladeTiltLockController);
            _bladeTiltActive = false;
        }

        private void LockBladeRotation()
        {
            if (_bladeRotationLockController == null || _bladeRotationLockController.Enable)
                return;

            LockConstraint(BladeRotationHinge, _bladeRotationSpeedController, _bladeRotationLockController);
            _bladeRotationActive = false;
        }

        private void LockBladeInclination()
        {
            if (_bladeInclinationLockController == null || _bladeInclinationLockController.Enable)
                return;
            

            LockConstraint(BladeInclinationHinge, _bladeInclinationSpeedController, _bladeInclinationLockController);
            _bladeInclinationActive = false;
        }

        /// <summary>
        /// Drives the lift only when the engine is on, the command has a value, its sign matches
        /// the previous command's, and the joint is not at its max or min limit for that command;
        /// otherwise it locks. The command is stored as the previous value in either case.
        /// </summary>
        private void SetBladeLiftSpeed()
        {
            float lastSign = Mathf.Sign(lastBladeLiftValue);
            if (engineOn && HasValue(NormalizedBladeLiftSpeedCmd)
                && lastSign == Mathf.Sign(NormalizedBladeLiftSpeedCmd)
                && !IsConstraintOnMaxRange(BladeLiftPrismatic, NormalizedBladeLiftSpeedCmd,  _bladeLiftRangeController)
                && !IsConstraintOnMinRange(BladeLiftPrismatic, NormalizedBladeLiftSpeedCmd, _bladeLiftRangeController))
            {

                SetBladeLift(NormalizedBladeLiftSpeedCmd);
                
            }
            else
                LockBladeLift();

            lastBladeLiftValue = NormalizedBladeLiftSpeedCmd;
        }

        /// <summary>
        /// Same gating as SetBladeLiftSpeed, applied to the tilt hinge and its range controller.
        /// </summary>
        private void SetBladeTiltSpeed()
        {
            float lastSign = Mathf.Sign(lastBladeTiltValue);
            if (engineOn && HasValue(NormalizedBladeTiltSpeedCmd)
                && lastSign == Mathf.Sign(NormalizedBladeTiltSpeedCmd)
                && !IsConstraintOnMaxRange(BladeTiltHinge, NormalizedBladeTiltSpeedCmd, _bladeTiltRangeController)
                && !IsConstraintOnMinRange(BladeTiltHinge, NormalizedBladeTiltSpeedCmd, _bladeTiltRangeController)
                )
            {
                SetBladeTilt(NormalizedBladeTiltSpeedCmd);
                
            }
            else
                LockBladeTilt();

            lastBladeTiltValue = NormalizedBladeTiltSpeedCmd;
        }

        /// <summary>
        /// Same gating as SetBladeLiftSpeed, applied to the rotation hinge and its range
        /// controller.
        /// </summary>
        private void SetBladeRotationSpeed()
        {
            float lastSign = Mathf.Sign(lastBladeRotationValue);
            if (engineOn && HasValue(NormalizedBladeRotationSpeedCmd)
                && lastSign == Mathf.Sign(NormalizedBladeRotationSpeedCmd)
                && !IsConstraintOnMaxRange(BladeRotationHinge, NormalizedBladeRotationSpeedCmd, _bladeRotationRangeController)
                && !IsConstraintOnMinRange(BladeRotationHinge, NormalizedBladeRotationSpeedCmd, _bladeRotationRangeController)
                )
            {
                SetBladeRotation(NormalizedBladeRotationSpeedCmd);

                
            }
            else
                LockBladeRotation();

            lastBladeRotationValue = NormalizedBladeRotationSpeedCmd;
        }

        /// <summary>
        /// Last selected mode, starting at 0. Selecting mode 0 before any other mode therefore
        /// returns early and leaves inclination inactive.
        /// </summary>
        private float _inclinationMode;
        private void SetBladeInclinationSpeed()
        {
            // Inclination moves only after a button selection has set _bladeInclinationActive;
            // once LockBladeInclination runs, that flag is cleared and the hinge stays locked
            // until the next selection.
            if (engineOn && _bladeInclinationActive)
            {
                #region Hard Coded Speed Approach
                SetBladeInclination();
                #endregion
            }
            else
                LockBladeInclination();
        }

        /// <summary>
        /// A repeated mode is ignored. Modes 0, 1 and 2 pick the central, front and back presets.
        /// Any other value still activates the axis and restarts the approach, but keeps the
        /// previous target.
        /// </summary>
        public void SelectBladeInclinationByButton(float value)
        {
            if (_inclinationMode == value)
                return;

            _inclinationMode = value;
            _inclinationReachedPosition = false;

            _bladeInclinationActive = true;

            switch (value)
            {
                case 0:
                    _selectedInclinationValue = bladeCentralInclination;
                    break;
                case 1:
                    _selectedInclinationValue = bladeFrontInclination;
                    break;
                case 2:
                    _selectedInclinationValue = bladeBackInclination;
                    break;
                default:
                    break;
            }

        }
        
        /// <summary>
        /// While the target is unreached, unlocks the hinge and drives it at a constant magnitude.
        /// Example: target 10, current 4 gives dif 6, sign 1 and speed -0.8 with the default mod.
        /// Once |dif| &lt; 0.5, the method marks the target reached and returns without locking;
        /// the next pass takes the else branch and locks the hinge.
        /// </summary>
        private void SetBladeInclination()
        {
            if (InclinationValue != _selectedInclinationValue && !_inclinationReachedPosition)
            {

                _bladeInclinationLockController.Enable = false;

                var dif = _selectedInclinationValue - InclinationValue;
                var difAbs = Mathf.Abs(dif);
                var difSign = Mathf.Sign(dif);
                var modifier = bladeInclinationMod;

                if (difAbs < 0.5f)
                {
                    _inclinationReachedPosition = true;

                    return;
                }

                // The sign is inverted because InclinationValue is the negated hinge angle, so
                // raising it needs a negative hinge speed.
                var speed = difSign * -modifier;

                // Passes 1 for both modifiers, where the other axes pass their mod and RPMmod.
                SetHingeSpeed(_bladeInclinationNativeHinge, _bladeInclinationSpeedController, speed
                    , 1, 1);
            }
            else
            {
                LockBladeInclination();


            }
        }

        /// <summary>
        /// These helpers feed the IsBlade*Active properties.
        /// </summary>
        private bool IsBladeLiftInRange()
        {
            return IsConstraintInRange(BladeLiftPrismatic, _bladeLiftRangeController);
        }

        private bool IsBladeTiltInRange()
        {
            return IsConstraintInRange(BladeTiltHinge, _bladeTiltRangeController);
        }

        private bool IsBladeRotationInRange()
        {

            return IsConstraintInRange(BladeRotationHinge, _bladeRotationRangeController);
        }
        #endregion
    }
}
