/*
 * Turns normalized operator commands into joint motion for a grader built from AGX constraints:
 * moldboard tip and side shift, circle rotation, frame articulation, front wheel steer and lean,
 * both lift cylinders and drawbar shift. Each joint has four matching pieces: a target speed
 * controller, a lock controller, a native AGX constraint and, for most joints, a range controller.
 * InitializeConstraintsReferences fills these pieces and sets _init. After that,
 * SetConstraintsSpeed drives each joint from its command or locks it, and LockConstraints and
 * ControllerConstraintsReset act on all joints at once. In test scenes, Update can drive the same
 * joints from inspector sliders instead. Read-only properties report joint angles, blade contact
 * with the ground, and whether the circle sits at either end of its range.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using AGXUnity;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Implements IGraderAGX and ISteer on top of MachineryAGXController. Each joint's speed
    /// controller, lock controller, native constraint, range controller and active flag share a
    /// name stem, and the Set, Lock and query methods depend on those fields lining up joint by
    /// joint.
    /// </summary>
    public class GraderController : MachineryAGXController, IGraderAGX, ISteer
    {
        /// <summary>
        /// Command inputs written by the caller and read on every SetConstraintsSpeed call. If
        /// engineOn is false or HasValue rejects a command, the matching joint is locked instead of
        /// driven. The sign of a command sets the direction and its size scales the speed.
        /// </summary>
        public float NormalizedMoldboardTipSpeedCmd { get; set; }
        public float NormalizedMoldboardSideShiftSpeedCmd { get; set; }
        public float NormalizedCircleRotationSpeedCmd { get; set; }
        public float NormalizedArticulationCmd { get; set; }
        public float NormalizedLeftWheelSteerCmd { get; set; }
        public float NormalizedRightWheelSteerCmd { get; set; }
        public float NormalizedFrontWheelsLeanCmd { get; set; }
        public float NormalizedLeftLiftCylinderCmd { get; set; }
        public float NormalizedRightLiftCylinderCmd { get; set; }
        public float NormalizedDrawbarShiftCmd { get; set; }
        /// <summary>
        /// When true and no articulation command is present, SetArticulationRotationSpeed returns
        /// early. EnableAutoCenter then runs at the end of SetConstraintsSpeed and holds the
        /// articulation hinge at position 0.
        /// </summary>
        public bool NormalizedArticulationAutoCenterCmd { get; set; }
        public bool InputsBlocked { get; set; }
        /// <summary>
        /// One steer value drives both the left and right steer hinges. CurrentSteer returns it
        /// unchanged.
        /// </summary>
        public float NormalizedSteer { get; set; }
        public float Effectiveness { get; set; }

        /// <summary>
        /// Per-joint speed multipliers passed as the mod argument to SetPrismaticSpeed or
        /// SetHingeSpeed, together with RPMmod. Pairs share a multiplier: both steer hinges use
        /// wheelSteerMod, both lean hinges use wheelLeanMod, and both cylinders use
        /// liftCylinderMod.
        /// </summary>
        [SerializeField] private float moldboardTipMod = 0.2f;
        [SerializeField] private float moldboardSideShiftMod = 4.0f;
        [SerializeField] private float circleRotationMod = 6.0f;
        [SerializeField] private float articulationRotationMod = 0.8f;
        [SerializeField] private float wheelSteerMod = 0.5f;
        [SerializeField] private float wheelLeanMod = 0.5f;
        [SerializeField] private float liftCylinderMod = 0.5f;
        [SerializeField] private float drawbarShiftMod = 0.5f;
        
        #region Testing
        /// <summary>
        /// Update passes this to EnableAutoCenter after the articulation slider step. So while it
        /// is true, the articulation is re-locked at position 0 every frame, even if the slider
        /// unlocked it earlier in the same frame.
        /// </summary>
        public bool autoCenterTest;
        
        /// <summary>
        /// Inspector sliders read only by Update in test scenes. Zero locks the joint and any
        /// nonzero value drives it at that normalized speed. _wheelSteer feeds both steer hinges,
        /// _wheelLean feeds both lean hinges, and _articulationAutoCenter drives the articulation
        /// speed.
        /// </summary>
        [SerializeField, Range(-1, 1)] private float _moldboardTip;
        [SerializeField, Range(-1, 1)] private float _moldboardSideShift;
        [SerializeField, Range(-1, 1)] private float _circleRotation;
        [SerializeField, Range(-1, 1)] private float _articulationAutoCenter;
        [SerializeField, Range(-1, 1)] protected float _drive;
        [SerializeField, Range(-1, 1)] protected float _wheelSteer;
        [SerializeField, Range(-1, 1)] protected float _wheelLean;
        [SerializeField, Range(-1, 1)] protected float _leftLiftCylinder;
        [SerializeField, Range(-1, 1)] protected float _rightLiftCylinder;
        [SerializeField, Range(-1, 1)] protected float _drawbarShift;

        /// <summary>
        /// Constraint references assigned in the inspector. InitializeConstraintsReferences fills a
        /// joint's controllers only when its reference is set. The drawbar has both a hinge and a
        /// prismatic, and its controllers are taken from the prismatic. _moldboardTipHinge is read
        /// only by MoldboardTipValue.
        /// </summary>
        [SerializeField] private Constraint MoldboardTipPrismatic;
        [SerializeField] private Constraint MoldboardSideShiftPrismatic;
        [SerializeField] private Constraint CircleRotationHinge;
        [SerializeField] private Constraint ArticulationHinge;
        [SerializeField] private Constraint LeftWheelSteerHinge;
        [SerializeField] private Constraint RightWheelSteerHinge;
        [SerializeField] private Constraint LeftWheelLeanHinge;
        [SerializeField] private Constraint RightWheelLeanHinge;
        [SerializeField] private Constraint LeftLiftCylinderPrismatic;
        [SerializeField] private Constraint RightLiftCylinderPrismatic;
        [SerializeField] private Constraint DrawbarShiftHinge;
        [SerializeField] private Constraint DrawbarShiftPrismatic;
        [SerializeField] private Constraint _moldboardTipHinge;
        #endregion

        /// <summary>
        /// Speed controllers that move a joint while its lock is released. Set methods write them
        /// through SetPrismaticSpeed and SetHingeSpeed, and EnableAutoCenter and SetDrawbarShift
        /// change their flags directly.
        /// </summary>
        private TargetSpeedController _moldboardTipSpeedController;
        private TargetSpeedController _moldboardSideShiftSpeedController;
        private TargetSpeedController _circleRotationSpeedController;
        private TargetSpeedController _articulationSpeedController;
        private TargetSpeedController _leftWheelSteerSpeedController;
        private TargetSpeedController _rightWheelSteerSpeedController;
        private TargetSpeedController _leftWheelLeanSpeedController;
        private TargetSpeedController _rightWheelLeanSpeedController;
        private TargetSpeedController _leftLiftCylinderSpeedController;
        private TargetSpeedController _rightLiftCylinderSpeedController;
        private TargetSpeedController _drawbarShiftSpeedController;

        /// <summary>
        /// Lock controllers. Their Enable flag also serves as the "already locked" test at the top
        /// of every Lock method, so clearing Enable by hand makes the next Lock call run
        /// LockConstraint again.
        /// </summary>
        private LockController _moldboardTipLockController;
        private LockController _moldboardSideShiftLockController;
        private LockController _circleRotationLockController;
        private LockController _articulationLockController;
        private LockController _leftWheelSteerLockController;
        private LockController _rightWheelSteerLockController;
        private LockController _leftWheelLeanLockController;
        private LockController _rightWheelLeanLockController;
        private LockController _leftLiftCylinderLockController;
        private LockController _rightLiftCylinderLockController;
        private LockController _drawbarShiftLockController;

        /// <summary>
        /// Native AGX constraint objects obtained once at initialization and passed to
        /// SetPrismaticSpeed or SetHingeSpeed on every drive call.
        /// </summary>
        private agx.Prismatic _moldboardTipNativePrismatic;
        private agx.Prismatic _moldboardSideShiftNativePrismatic;
        private agx.Prismatic _drawbarShiftNativePrismatic;
        private agx.Hinge _circleRotationNativeHinge;
        private agx.Hinge _articulationNativeHinge;
        private agx.Hinge _leftWheelSteerNativeHinge;
        private agx.Hinge _rightWheelSteerNativeHinge;
        private agx.Hinge _leftWheelLeanNativeHinge;
        private agx.Hinge _rightWheelLeanNativeHinge;
        private agx.Prismatic _leftLiftCylinderNativePrismatic;
        private agx.Prismatic _rightLiftCylinderNativePrismatic;
        private agx.Hinge _drawbarShiftNativeHinge;

        /// <summary>
        /// Range controllers used by IsConstraintInRange, IsConstraintOnMaxRange,
        /// IsConstraintOnMinRange and GetNormalizedValue. InitializeConstraintsReferences fills
        /// them for tip, side shift, circle, articulation, both lift cylinders and drawbar shift.
        /// </summary>
        private RangeController _moldboardTipRangeController;
        private RangeController _moldboardSideShiftRangeController;
        private RangeController _circleRotationRangeController;
        private RangeController _articulationRangeController;
        private RangeController _leftWheelSteerRangeController;
        private RangeController _rightWheelSteerRangeController;
        private RangeController _leftWheelLeanRangeController;
        private RangeController _rightWheelLeanRangeController;
        private RangeController _leftLiftCylinderRangeController;
        private RangeController _rightLiftCylinderRangeController;
        private RangeController _drawbarShiftRangeController;

        /// <summary>
        /// Each flag is set true by its Set method and cleared by its Lock method when the lock
        /// engages. The public Is...Active properties combine a flag with the joint's range check.
        /// </summary>
        private bool _moldboardTipActive;
        private bool _moldboardSideShiftActive;
        private bool _circleRotationActive;
        private bool _articulationActive;
        private bool _leftWheelSteerActive;
        private bool _rightWheelSteerActive;
        private bool _leftWheelLeanActive;
        private bool _rightWheelLeanActive;
        private bool _leftLiftCylinderActive;
        private bool _rightLiftCylinderActive;
        private bool _drawbarShiftActive;

        /// <summary>
        /// Command from the previous SetConstraintsSpeed call. The side shift and circle rotation
        /// steps compare signs against it so that a direction reversal passes through one locked
        /// call first.
        /// </summary>
        private float lastMoldboardSideShiftValue;
        private float lastCircleRotationValue;
        private float lastArticulationValue;
        private bool lastAutoCenterValue;

        /// <summary>
        /// Scene transforms used only by geometry queries. The corner transforms and
        /// groundLevelReference feed IsBladeInFullContact, the bucket and cabin pivots and front
        /// wheels feed CheckDistance, and bucketTransform with bodyTransform feed BucketAngle.
        /// </summary>
        [SerializeField] private Transform bucketTransform;
        [SerializeField] private Transform bodyTransform;
        [SerializeField] private Transform leftBucketPivot;
        [SerializeField] private Transform rightBucketPivot;
        [SerializeField] private Transform leftCabinPivot;
        [SerializeField] private Transform rightCabinPivot;
        [SerializeField] private Transform leftFrontWheel;
        [SerializeField] private Transform rightFrontWheel;
        [SerializeField] private Transform leftCornerTransform;
        [SerializeField] private Transform rightCornerTransform;
        [SerializeField] private Transform groundLevelReference;

        /// <summary>
        /// Test-only manual drive: each frame, every joint is driven from its inspector slider or
        /// locked when the slider is zero.
        /// </summary>
        private void Update()
        {
            if (isTestScene == false)
                return;

            // Controller fields stay null until InitializeConstraintsReferences finishes and sets
            // _init, so nothing runs before that.
            if (_init == false)
            {
                return;
            }

            // Sliders apply only while controllerEnabled is false. When it is true, Update does
            // nothing.
            if (!controllerEnabled)
            {
                // Every block follows the same rule: with a constraint reference assigned and a
                // nonzero slider the joint is driven, otherwise it is locked. Locking is a no-op
                // while the lock is already engaged.
                if (MoldboardTipPrismatic && _moldboardTip != 0)
                    SetMoldboardTip(_moldboardTip);
                else
                    LockMoldboardTip();
                
                if (MoldboardSideShiftPrismatic && _moldboardSideShift != 0)
                    SetMoldboardSideShift(_moldboardSideShift);
                else
                    LockMoldboardSideShift();

                if (CircleRotationHinge && _circleRotation != 0)
                    SetCircleRotation(_circleRotation);
                else
                    LockCircleRotation();

                if (ArticulationHinge && _articulationAutoCenter != 0)
                    SetArticulationRotation(_articulationAutoCenter);
                else
                    LockArticulationRotation();
                
                // Both steer hinges read the single _wheelSteer slider, so they always receive the
                // same value here.
                if (LeftWheelSteerHinge && _wheelSteer != 0)
                    SetLeftWheelSteer(_wheelSteer);
                else
                    LockLeftWheelSteer();

                if (RightWheelSteerHinge && _wheelSteer != 0)
                    SetRightWheelSteer(_wheelSteer);
                else
                    LockRightWheelSteer();
                
                // Both lean hinges read the single _wheelLean slider.
                if (LeftWheelLeanHinge && _wheelLean != 0)
                    SetLeftWheelLean(_wheelLean);
                else
                    LockLeftWheelLean();
                
                if (RightWheelLeanHinge && _wheelLean != 0)
                    SetRightWheelLean(_wheelLean);
                else
                    LockRightWheelLean();
                
                // Driving either cylinder also frees the drawbar lock, the same as in the command
                // path.
                if (LeftLiftCylinderPrismatic && _leftLiftCylinder != 0)
                    SetLeftLiftCylinder(_leftLiftCylinder);
                else
                    LockLeftLiftCylinder();

                if (RightLiftCylinderPrismatic && _rightLiftCylinder != 0)
                    SetRightLiftCylinder(_rightLiftCylinder);
                else
                    LockRightLiftCylinder();
                
                if (DrawbarShiftHinge && _drawbarShift != 0)
                    SetDrawbarShift(_drawbarShift);
                else
                    LockDrawbarShift();

                // Runs after the articulation block, so with autoCenterTest true the auto-center
                // lock overrides the articulation slider. When false, EnableAutoCenter does
                // nothing.
                EnableAutoCenter(autoCenterTest);
            }
        }

        /// <summary>
        /// Public drive entry for moldboard tip. The lock is released first so the joint can move
        /// under the speed controller. The speed is then set from value, moldboardTipMod and
        /// RPMmod, and the active flag is raised. There is no early return, so it can be called
        /// every frame.
        /// </summary>
        public void SetMoldboardTip(float value)
        {
            _moldboardTipLockController.Enable = false;
            SetPrismaticSpeed(_moldboardTipNativePrismatic, _moldboardTipSpeedController, value, moldboardTipMod, RPMmod);
            _moldboardTipActive = true;
        }

        public void SetMoldboardSideShift(float value)
        {
            _moldboardSideShiftLockController.Enable = false;
            SetPrismaticSpeed(_moldboardSideShiftNativePrismatic, _moldboardSideShiftSpeedController, value, moldboardSideShiftMod, RPMmod);
            _moldboardSideShiftActive = true;
        }

        public void SetCircleRotation(float value)
        {
            _circleRotationLockController.Enable = false;
            SetHingeSpeed(_circleRotationNativeHinge, _circleRotationSpeedController, value, circleRotationMod, RPMmod);
            _circleRotationActive = true;
        }
        
        /// <summary>
        /// Unlike the other Set methods, this one re-enables the articulation speed controller.
        /// EnableAutoCenter turns that controller off, and without this line an articulation
        /// command after an auto-center would leave the hinge with neither lock nor speed drive.
        /// </summary>
        public void SetArticulationRotation(float value)
        {
            _articulationLockController.Enable = false;
            _articulationSpeedController.Enable = true;
            SetHingeSpeed(_articulationNativeHinge, _articulationSpeedController, value, articulationRotationMod, RPMmod);
            _articulationActive = true;
        }

        /// <summary>
        /// Drives only the left steer hinge. SetLeftWheelSteer() calls it with NormalizedSteer.
        /// </summary>
        public void SetLeftWheelSteer(float value)
        {
            _leftWheelSteerLockController.Enable = false;
            SetHingeSpeed(_leftWheelSteerNativeHinge, _leftWheelSteerSpeedController, value, wheelSteerMod, RPMmod);
            _leftWheelSteerActive = true;
        }

        public void SetRightWheelSteer(float value)
        {
            _rightWheelSteerLockController.Enable = false;
            SetHingeSpeed(_rightWheelSteerNativeHinge, _rightWheelSteerSpeedController, value, wheelSteerMod, RPMmod);
            _rightWheelSteerActive = true;
        }
        
        public void SetLeftWheelLean(float value)
        {
            _leftWheelLeanLockController.Enable = false;
            SetHingeSpeed(_leftWheelLeanNativeHinge, _leftWheelLeanSpeedController, value, wheelLeanMod, RPMmod);
            _leftWheelLeanActive = true;
        }

        public void SetRightWheelLean(float value)
        {
            _rightWheelLeanLockController.Enable = false;
            SetHingeSpeed(_rightWheelLeanNativeHinge, _rightWheelLeanSpeedController, value, wheelLeanMod, RPMmod);
            _rightWheelLeanActive = true;
        }

        /// <summary>
        /// Besides moving the left cylinder, this releases the drawbar lock and clears the
        /// drawbar's LockAtZeroSpeed, so the drawbar prismatic can follow the blade while a
        /// cylinder moves. SetDrawbarShift() keeps the drawbar free for as long as either cylinder
        /// command has a value.
        /// </summary>
        public void SetLeftLiftCylinder(float value)
        {
            _leftLiftCylinderLockController.Enable = false;
            _drawbarShiftLockController.Enable = false;
            _drawbarShiftSpeedController.LockAtZeroSpeed = false;
            SetPrismaticSpeed(_leftLiftCylinderNativePrismatic, _leftLiftCylinderSpeedController, value, liftCylinderMod, RPMmod);
            _leftLiftCylinderActive = true;
        }

        /// <summary>
        /// Mirrors SetLeftLiftCylinder for the right cylinder, including freeing the drawbar.
        /// </summary>
        public void SetRightLiftCylinder(float value)
        {
            _rightLiftCylinderLockController.Enable = false;
            _drawbarShiftLockController.Enable = false;
            _drawbarShiftSpeedController.LockAtZeroSpeed = false;
            SetPrismaticSpeed(_rightLiftCylinderNativePrismatic, _rightLiftCylinderSpeedController, value, liftCylinderMod, RPMmod);
            _rightLiftCylinderActive = true;
        }

        /// <summary>
        /// Drives the drawbar prismatic. The speed controller and lock fetched from
        /// DrawbarShiftPrismatic are used here, not the drawbar hinge.
        /// </summary>
        public void SetDrawbarShift(float value)
        {
            _drawbarShiftLockController.Enable = false;
            SetPrismaticSpeed(_drawbarShiftNativePrismatic, _drawbarShiftSpeedController, value, drawbarShiftMod, RPMmod);
            _drawbarShiftActive = true;
        }
        
        /// <summary>
        /// Each block runs only when its constraint reference is assigned, otherwise that joint's
        /// fields stay null. The Set and Lock methods use the controllers without null checks, so
        /// any joint that SetConstraintsSpeed or Update reaches needs its reference assigned before
        /// this runs.
        /// </summary>
        protected override void InitializeConstraintsReferences()
        {
            if ( MoldboardTipPrismatic )
            {
                _moldboardTipSpeedController = GetTargetSpeedController(MoldboardTipPrismatic);
                _moldboardTipLockController = GetLockController(MoldboardTipPrismatic);
                _moldboardTipNativePrismatic = InitializeNativePrismatic(MoldboardTipPrismatic);
                _moldboardTipRangeController = MoldboardTipPrismatic.GetController<RangeController>();
            }

            if ( MoldboardSideShiftPrismatic )
            {
                _moldboardSideShiftSpeedController = GetTargetSpeedController(MoldboardSideShiftPrismatic);
                _moldboardSideShiftLockController = GetLockController(MoldboardSideShiftPrismatic);
                _moldboardSideShiftNativePrismatic = InitializeNativePrismatic(MoldboardSideShiftPrismatic);
                _moldboardSideShiftRangeController = MoldboardSideShiftPrismatic.GetController<RangeController>();
            }

            if ( CircleRotationHinge )
            {
                _circleRotationSpeedController = GetTargetSpeedController(CircleRotationHinge);
                _circleRotationLockController = GetLockController(CircleRotationHinge);
                _circleRotationNativeHinge = InitializeNativeHinge(CircleRotationHinge);
                _circleRotationRangeController = CircleRotationHinge.GetController<RangeController>();
            }

            if ( ArticulationHinge )
            {
                _articulationSpeedController = GetTargetSpeedController(ArticulationHinge);
                _articulationLockController = GetLockController(ArticulationHinge);
                _articulationNativeHinge = InitializeNativeHinge(ArticulationHinge);
                _articulationRangeController = ArticulationHinge.GetController<RangeController>();
            }

            // The steer and lean blocks fetch no range controller, unlike the other joints.
            if ( LeftWheelSteerHinge )
            {
                _leftWheelSteerSpeedController = GetTargetSpeedController(LeftWheelSteerHinge);
                _leftWheelSteerLockController = GetLockController(LeftWheelSteerHinge);
                _leftWheelSteerNativeHinge = InitializeNativeHinge(LeftWheelSteerHinge);
            }

            if ( RightWheelSteerHinge )
            {
                _rightWheelSteerSpeedController = GetTargetSpeedController(RightWheelSteerHinge);
                _rightWheelSteerLockController = GetLockController(RightWheelSteerHinge);
                _rightWheelSteerNativeHinge = InitializeNativeHinge(RightWheelSteerHinge);
            }

            if ( LeftWheelLeanHinge )
            {
                _leftWheelLeanSpeedController = GetTargetSpeedController(LeftWheelLeanHinge);
                _leftWheelLeanLockController = GetLockController(LeftWheelLeanHinge);
                _leftWheelLeanNativeHinge = InitializeNativeHinge(LeftWheelLeanHinge);
            }

            if ( RightWheelLeanHinge )
            {
                _rightWheelLeanSpeedController = GetTargetSpeedController(RightWheelLeanHinge);
                _rightWheelLeanLockController = GetLockController(RightWheelLeanHinge);
                _rightWheelLeanNativeHinge = InitializeNativeHinge(RightWheelLeanHinge);
            }
            
            if ( LeftLiftCylinderPrismatic )
            {
                _leftLiftCylinderSpeedController = GetTargetSpeedController ( LeftLiftCylinderPrismatic );
                _leftLiftCylinderLockController = GetLockController(LeftLiftCylinderPrismatic);
                _leftLiftCylinderNativePrismatic = InitializeNativePrismatic( LeftLiftCylinderPrismatic );
                _leftLiftCylinderRangeController = LeftLiftCylinderPrismatic.GetController<RangeController>();
            }

            if ( RightLiftCylinderPrismatic )
            {
                _rightLiftCylinderSpeedController = GetTargetSpeedController ( RightLiftCylinderPrismatic );
                _rightLiftCylinderLockController = GetLockController(RightLiftCylinderPrismatic);
                _rightLiftCylinderNativePrismatic = InitializeNativePrismatic ( RightLiftCylinderPrismatic );
                _rightLiftCylinderRangeController = RightLiftCylinderPrismatic.GetController<RangeController>();
            }

            // Entry depends on DrawbarShiftHinge being assigned, but the speed controller, lock
            // controller, native prismatic and range controller are all read from
            // DrawbarShiftPrismatic.
            if ( DrawbarShiftHinge )
            {
                _drawbarShiftSpeedController = GetTargetSpeedController(DrawbarShiftPrismatic);
                _drawbarShiftLockController = GetLockController(DrawbarShiftPrismatic);
                _drawbarShiftNativePrismatic = InitializeNativePrismatic(DrawbarShiftPrismatic);
                _drawbarShiftRangeController = DrawbarShiftPrismatic.GetController<RangeController>();
            }

            // Set last so Update only starts once every available controller field is populated.
            _init = true;
        }

        /// <summary>
        /// Locks every joint. Each Lock method skips joints whose lock is already engaged, so a
        /// repeated call is cheap.
        /// </summary>
        protected override void LockConstraints()
        {
            LockMoldboardTip();
            LockMoldboardSideShift();
            LockCircleRotation();
            LockArticulationRotation();
            LockLeftWheelSteer();
            LockRightWheelSteer();
            LockLeftWheelLean();
            LockRightWheelLean();
            LockLeftLiftCylinder();
            LockRightLiftCylinder();
            LockDrawbarShift();
        }

        /// <summary>
        /// Per-call command pass. The lift cylinders run before the drawbar, so a cylinder step
        /// that frees the drawbar is followed by SetDrawbarShift() deciding whether the drawbar
        /// stays free. EnableAutoCenter runs last so it can override the articulation step above.
        /// </summary>
        protected override void SetConstraintsSpeed()
        {
            SetMoldboardTipSpeed();
            SetMoldboardSideShiftSpeed();
            SetCircleRotationSpeed();
            SetArticulationRotationSpeed();
            SetLeftWheelSteer();
            SetRightWheelSteer();
            SetLeftWheelLean();
            SetRightWheelLean();
            SetLeftLiftCylinder();
            SetRightLiftCylinder();
            SetDrawbarShift();
            EnableAutoCenter(NormalizedArticulationAutoCenterCmd);
        }

        /// <summary>
        /// Resets each joint through ResetConstraint with its constraint, speed controller and lock
        /// controller. The drawbar passes its hinge reference together with controllers taken from
        /// the prismatic.
        /// </summary>
        protected override void ControllerConstraintsReset()
        {
            ResetConstraint(MoldboardTipPrismatic, _moldboardTipSpeedController, _moldboardTipLockController);
            ResetConstraint(MoldboardSideShiftPrismatic, _moldboardSideShiftSpeedController, _moldboardSideShiftLockController);
            ResetConstraint(CircleRotationHinge, _circleRotationSpeedController, _circleRotationLockController);
            ResetConstraint(ArticulationHinge, _articulationSpeedController, _articulationLockController);
            ResetConstraint(LeftWheelSteerHinge, _leftWheelSteerSpeedController, _leftWheelSteerLockController);
            ResetConstraint(RightWheelSteerHinge, _rightWheelSteerSpeedController, _rightWheelSteerLockController);
            ResetConstraint(LeftWheelLeanHinge, _leftWheelLeanSpeedController, _leftWheelLeanLockController);
            ResetConstraint(RightWheelLeanHinge, _rightWheelLeanSpeedController, _rightWheelLeanLockController);
            ResetConstraint(LeftLiftCylinderPrismatic, _leftLiftCylinderSpeedController, _leftLiftCylinderLockController);
            ResetConstraint(RightLiftCylinderPrismatic, _rightLiftCylinderSpeedController, _rightLiftCylinderLockController);
            ResetConstraint(DrawbarShiftHinge, _drawbarShiftSpeedController, _drawbarShiftLockController);
        }


        /// <summary>
        /// The early return makes locking happen once, on the change from unlocked to locked.
        /// LockConstraint runs only then, and the active flag is cleared at the same time.
        /// </summary>
        private void LockMoldboardTip()
        {
            if (_moldboardTipLockController.Enable)
                return;
            LockConstraint(MoldboardTipPrismatic, _moldboardTipSpeedController, _moldboardTipLockController);
            _moldboardTipActive = false;
        }

        private void LockMoldboardSideShift()
        {
            if (_moldboardSideShiftLockController.Enable)
                return;
            LockConstraint(MoldboardSideShiftPrismatic, _moldboardSideShiftSpeedController, _moldboardSideShiftLockController);
            _moldboardSideShiftActive = false;
        }

        private void LockCircleRotation()
        {
            if (_circleRotationLockController.Enable)
                return;
            LockConstraint(CircleRotationHinge, _circleRotationSpeedController, _circleRotationLockController);
            _circleRotationActive = false;
        }

        private void LockArticulationRotation()
        {
            if (_articulationLockController.Enable)
                return;
            LockConstraint(ArticulationHinge, _articulationSpeedController, _articulationLockController);
            _articulationActive = false;
        }
        
        private void LockLeftWheelSteer()
        {
            if (_leftWheelSteerLockController.Enable)
                return;
            LockConstraint(LeftWheelSteerHinge, _leftWheelSteerSpeedController, _leftWheelSteerLockController);
            _leftWheelSteerActive = false;
        }

        private void LockRightWheelSteer()
        {
            if (_rightWheelSteerLockController.Enable)
                return;
            LockConstraint(RightWheelSteerHinge, _rightWheelSteerSpeedController, _rightWheelSteerLockController);
            _rightWheelSteerActive = false;
        }
        
        private void LockLeftWheelLean()
        {
            if (_leftWheelLeanLockController.Enable)
                return;
            LockConstraint(LeftWheelLeanHinge, _leftWheelLeanSpeedController, _leftWheelLeanLockController);
            _leftWheelLeanActive = false;
        }

        private void LockRightWheelLean()
        {
            if (_rightWheelLeanLockController.Enable)
                return;
            LockConstraint(RightWheelLeanHinge, _rightWheelLeanSpeedController, _rightWheelLeanLockController);
            _rightWheelLeanActive = false;
        }

        private void LockLeftLiftCylinder()
        {
            if (_leftLiftCylinderLockController.Enable)
                return;
            LockConstraint(LeftLiftCylinderPrismatic, _leftLiftCylinderSpeedController, _leftLiftCylinderLockController);
            _leftLiftCylinderActive = false;
        }

        private void LockRightLiftCylinder()
        {
            if (_rightLiftCylinderLockController.Enable)
                return;
            LockConstraint(RightLiftCylinderPrismatic, _rightLiftCylinderSpeedController, _rightLiftCylinderLockController);
            _rightLiftCylinderActive = false;
        }

        private void LockDrawbarShift()
        {
            if (_drawbarShiftLockController.Enable)
                return;
            LockConstraint(DrawbarShiftPrismatic, _drawbarShiftSpeedController, _drawbarShiftLockController);
            _drawbarShiftActive = false;
        }

        /// <summary>
        /// Drives the tip only with the engine on and a command that passes HasValue. Otherwise it
        /// locks.
        /// </summary>
        private void SetMoldboardTipSpeed()
        {
            if (engineOn && HasValue(NormalizedMoldboardTipSpeedCmd))
                SetMoldboardTip(NormalizedMoldboardTipSpeedCmd);
            else
                LockMoldboardTip();
        }

        /// <summary>
        /// Mathf.Sign returns 1 for zero and positive inputs and -1 for negatives. Example: last
        /// 0.5 and now -0.3 gives signs 1 and -1, so this call locks. The next call sees last -0.3,
        /// the signs match, and the joint moves. Starting from 0 toward -0.5 also costs one locked
        /// call, while starting from 0 toward +0.5 does not.
        /// </summary>
        private void SetMoldboardSideShiftSpeed()
        {
            float lastValue = Mathf.Sign(lastMoldboardSideShiftValue);

            if (engineOn && HasValue(NormalizedMoldboardSideShiftSpeedCmd) && lastValue == Mathf.Sign(NormalizedMoldboardSideShiftSpeedCmd))
                SetMoldboardSideShift(NormalizedMoldboardSideShiftSpeedCmd);
            else
                LockMoldboardSideShift();

            // Stored whether or not the joint moved, so the one-call delay after a reversal lasts
            // exactly one call.
            lastMoldboardSideShiftValue = NormalizedMoldboardSideShiftSpeedCmd;
        }

        private void SetCircleRotationSpeed()
        {
            float lastValue = Mathf.Sign(lastCircleRotationValue);
            
            // Same sign gate as side shift, plus the circle is locked while IsBladeInFullContact
            // reports both blade corners below ground level.
            if ( engineOn && !IsBladeInFullContact() && HasValue(NormalizedCircleRotationSpeedCmd) && lastValue == Mathf.Sign(NormalizedCircleRotationSpeedCmd))
                SetCircleRotation(NormalizedCircleRotationSpeedCmd);
            else
                LockCircleRotation();
            
            lastCircleRotationValue = NormalizedCircleRotationSpeedCmd;
        }
        
        /// <summary>
        /// Has three outcomes: drive on a command, leave the hinge to EnableAutoCenter when
        /// auto-center is requested, or lock.
        /// </summary>
        private void SetArticulationRotationSpeed()
        {
            if (engineOn && HasValue(NormalizedArticulationCmd))
            {
                SetArticulationRotation(NormalizedArticulationCmd);
                return;
            }

            // Returns without touching the controllers, because EnableAutoCenter at the end of
            // SetConstraintsSpeed sets up the lock at position 0.
            if (NormalizedArticulationAutoCenterCmd)
            {
                return;
            }

            // Clearing Enable defeats the early return in LockArticulationRotation. As a result,
            // LockConstraint is applied again on every call without a command, including the first
            // call after an auto-center left the lock enabled at position 0.
            _articulationLockController.Enable = false;
            LockArticulationRotation();
        }

        /// <summary>
        /// Both steer helpers read NormalizedSteer, so the left and right hinges always get the
        /// same command.
        /// </summary>
        private void SetLeftWheelSteer()
        {
            if (engineOn && HasValue(NormalizedSteer))
                SetLeftWheelSteer(NormalizedSteer);
            else
                LockLeftWheelSteer();
        }

        private void SetRightWheelSteer()
        {
            if (engineOn && HasValue(NormalizedSteer))
                SetRightWheelSteer(NormalizedSteer);
            else
                LockRightWheelSteer();
        }

        private void SetLeftWheelLean()
        {
            if (engineOn && HasValue(NormalizedFrontWheelsLeanCmd))
                SetLeftWheelLean(NormalizedFrontWheelsLeanCmd);
            else
                LockLeftWheelLean();
        }

        private void SetRightWheelLean()
        {
            if (engineOn && HasValue(NormalizedFrontWheelsLeanCmd))
                SetRightWheelLean(NormalizedFrontWheelsLeanCmd);
            else
                LockRightWheelLean();
        }

        /// <summary>
        /// When the left cylinder is not commanded, the drawbar speed controller is switched back
        /// on before the cylinder locks. SetDrawbarShift() then sets its speed and LockAtZeroSpeed.
        /// </summary>
        private void SetLeftLiftCylinder()
        {
            if (engineOn && HasValue(NormalizedLeftLiftCylinderCmd))
                SetLeftLiftCylinder(NormalizedLeftLiftCylinderCmd);
            else
            {
                _drawbarShiftSpeedController.Enable = true;
                LockLeftLiftCylinder();
            }
        }

        private void SetRightLiftCylinder()
        {
            if (engineOn && HasValue(NormalizedRightLiftCylinderCmd))
                SetRightLiftCylinder(NormalizedRightLiftCylinderCmd);
            else
            {
                _drawbarShiftSpeedController.Enable = true;
                LockRightLiftCylinder();
            }
        }

        /// <summary>
        /// With the engine on and a drawbar command, the drawbar is driven. Otherwise it is held
        /// through its speed controller rather than through LockDrawbarShift.
        /// </summary>
        private void SetDrawbarShift()
        {
            if (engineOn && HasValue(NormalizedDrawbarShiftCmd))
                SetDrawbarShift(NormalizedDrawbarShiftCmd);
            else
            {
                // Checks the lift cylinder commands without engineOn. While either cylinder
                // command has a value, the drawbar keeps the free state set by the cylinder
                // methods.
                if ( HasValue(NormalizedLeftLiftCylinderCmd) || HasValue(NormalizedRightLiftCylinderCmd) )
                    return;
                // Zero target speed with LockAtZeroSpeed set holds the drawbar in place through
                // the speed controller.
                _drawbarShiftSpeedController.Speed = 0;
                _drawbarShiftSpeedController.LockAtZeroSpeed = true;
            }
        }

        /// <summary>
        /// World-space height test. Example: with ground at y = 0.0, corners at -0.02 and -0.01
        /// give true, while corners at -0.02 and 0.03 give false. Only both corners below the
        /// reference count as full contact.
        /// </summary>
        public bool IsBladeInFullContact()
        {
            bool leftCornerIsOnTerrain = leftCornerTransform.position.y < groundLevelReference.position.y;
            bool rightCornerIsOnTerrain = rightCornerTransform.position.y < groundLevelReference.position.y;

            return leftCornerIsOnTerrain && rightCornerIsOnTerrain;
        }

        public float CurrentSteer => NormalizedSteer;

        /// <summary>
        /// Each property is true only while its Set method last ran after its Lock method, and the
        /// joint passes IsConstraintInRange with its range controller.
        /// </summary>
        public bool IsMoldboardTipActive => _moldboardTipActive && IsMoldboardTipInRange();
        public bool IsMoldboardSideShiftActive => _moldboardSideShiftActive && IsMoldboardSideShiftInRange();
        public bool IsCircleRotationActive => _circleRotationActive && IsCircleRotationInRange();
        public bool IsArticulationAutoCenterActive => _articulationActive && IsArticulationAutoCenterInRange();

        /// <summary>
        /// Thin wrappers that pair each constraint with its range controller for
        /// IsConstraintInRange.
        /// </summary>
        private bool IsMoldboardSideShiftInRange()
        {
            return IsConstraintInRange(MoldboardSideShiftPrismatic, _moldboardSideShiftRangeController);
        }

        private bool IsCircleRotationInRange()
        {
            return IsConstraintInRange(CircleRotationHinge, _circleRotationRangeController);
        }

        private bool IsMoldboardTipInRange()
        {
            return IsConstraintInRange(MoldboardTipPrismatic, _moldboardTipRangeController);
        }

        private bool IsArticulationAutoCenterInRange()
        {
            return IsConstraintInRange(ArticulationHinge, _articulationRangeController);
        }

        private bool IsLeftWheelSteer()
        {
            return IsConstraintInRange(LeftWheelSteerHinge, _leftWheelSteerRangeController);
        }
        
        private bool IsRightWheelSteer()
        {
            return IsConstraintInRange(RightWheelSteerHinge, _rightWheelSteerRangeController);
        }

        private bool IsLeftWheelLean()
        {
            return IsConstraintInRange(LeftWheelLeanHinge, _leftWheelLeanRangeController);
        }

        private bool IsRightWheelLean()
        {
            return IsConstraintInRange(RightWheelLeanHinge, _rightWheelLeanRangeController);
        }

        private bool IsLeftLiftCylinder()
        {
            return IsConstraintInRange(LeftLiftCylinderPrismatic, _leftLiftCylinderRangeController);
        }

        private bool IsRightLiftCylinder()
        {
            return IsConstraintInRange(RightLiftCylinderPrismatic, _rightLiftCylinderRangeController);
        }
        
        private bool IsDrawbarShift()
        {
            return IsConstraintInRange(DrawbarShiftHinge, _drawbarShiftRangeController);
        }

        /// <summary>
        /// Only true has an effect. The speed controller is disabled and LockAtZeroSpeed cleared so
        /// it does not hold the hinge, then the lock is enabled at position 0. False leaves the
        /// articulation as it is, and it stays locked until an articulation command arrives or
        /// SetArticulationRotationSpeed re-locks it.
        /// </summary>
        private void EnableAutoCenter(bool value)
        {
            if (value)
            {
                _articulationSpeedController.Enable = false;
                _articulationSpeedController.LockAtZeroSpeed = false;
                _articulationLockController.Enable = true;
                _articulationLockController.Position = 0;
            }
        }

        /// <summary>
        /// Angle getters negate GetHingeDegrees, so the reported sign is opposite to the hinge's
        /// own angle. Each returns 0 when its reference is not assigned.
        /// </summary>
        public float MoldboardTipValue
        {
            get
            {
                if ( MoldboardTipPrismatic != null )
                {
                    // Reads the separate _moldboardTipHinge, while the null check looks at
                    // MoldboardTipPrismatic.
                    return -GetHingeDegrees ( _moldboardTipHinge );
                }

                return 0;
            }
        }

        /// <summary>
        /// Always reports 0.
        /// </summary>
        public float MoldboardSideShiftValue
        {
            get
            {
                return 0;
            }
        }

        public float CircleRotationValue
        {
            get
            {
                if ( CircleRotationHinge != null )
                {
                    return -GetHingeDegrees ( CircleRotationHinge );
                }

                return 0;
            }
        }

        public float ArticulationValue
        {
            get
            {
                if ( ArticulationHinge != null )
                {
                    return -GetHingeDegrees ( ArticulationHinge );
                }

                return 0;
            }
        }

        public float LeanValue
        {
            get
            {
                // Lean and steer report only the left hinge, since both sides receive the same
                // command.
                if (LeftWheelLeanHinge != null)
                {
                    return -GetHingeDegrees(LeftWheelLeanHinge);
                }

                return 0;
            }
        }

        public float SteerValue
        {
            get
            {
                if (LeftWheelSteerHinge != null)
                {
                    return -GetHingeDegrees(LeftWheelSteerHinge);
                }

                return 0;
            }
        }
        
        /// <summary>
        /// Getter-only auto-properties with no assignment in this class, so they keep their default
        /// of 0.
        /// </summary>
        public float LeftLiftCylinderValue { get; }
        public float RightLiftCylinderValue { get; }
        
        public float DrawbarShiftValue
        {
            get
            {
                if ( DrawbarShiftHinge != null )
                {
                    // The only angle getter that does not negate the hinge degrees.
                    return GetHingeDegrees ( DrawbarShiftHinge );
                }

                return 0;
            }
        }

        /// <summary>
        /// Mathf.DeltaAngle(a, b) gives the shortest signed difference b minus a, wrapped to the
        /// range -180 to 180. Example: bucket z 10 and body z 350 give DeltaAngle -20, so
        /// BucketAngle is 20.
        /// </summary>
        public float BucketAngle => -Mathf.DeltaAngle(bucketTransform.localEulerAngles.z, bodyTransform.localEulerAngles.z);

        /// <summary>
        /// Inverts the articulation hinge's normalized position: a normalized value of 0.25 gives
        /// 0.75.
        /// </summary>
        public float ArticulationDirection => 1 - GetNormalizedValue(ArticulationHinge, _articulationRangeController);

        /// <summary>
        /// True when the circle hinge is at its maximum or minimum range end, tested with the
        /// arguments 1 and -1. CheckDistance is called at an end, but its result does not affect
        /// the return value.
        /// </summary>
        public bool IsCircleRotationOnMaxRange()
        {
            if (IsConstraintOnMaxRange(CircleRotationHinge,1f,_circleRotationRangeController) || IsConstraintOnMinRange(CircleRotationHinge,-1f,_circleRotationRangeController))
            {
                CheckDistance();
            }
            
            return IsConstraintOnMaxRange(CircleRotationHinge,1f,_circleRotationRangeController) || IsConstraintOnMinRange(CircleRotationHinge,-1f,_circleRotationRangeController);
        }

        /// <summary>
        /// At a range end, true when the nearest bucket pivot pair found by CheckDistance is a
        /// cabin pivot.
        /// </summary>
        public bool IsCircleRotationOnMaxRangeAndCloseToLadder()
        {
            return (IsConstraintOnMaxRange(CircleRotationHinge,1f,_circleRotationRangeController) || IsConstraintOnMinRange(CircleRotationHinge,-1f,_circleRotationRangeController)) && CheckDistance() == 0;
        }
        
        /// <summary>
        /// At a range end, true when the nearest pair found by CheckDistance is a front wheel.
        /// </summary>
        public bool IsCircleRotationOnMaxRangeAndCloseToWheel()
        {
            return (IsConstraintOnMaxRange(CircleRotationHinge,1f,_circleRotationRangeController) || IsConstraintOnMinRange(CircleRotationHinge,-1f,_circleRotationRangeController)) && CheckDistance() == 1;
        }
        
        /// <summary>
        /// Measures four distances from the bucket pivots, left and right, to the cabin pivots and
        /// to the front wheels. Returns 1 when the closest of the four is a wheel and 0 when it is
        /// a cabin pivot.
        /// </summary>
        public float CheckDistance() //1 wheel 0 ladder
        {
            float distance = Vector3.Distance(leftBucketPivot.position, leftCabinPivot.position);
            float distance2 = Vector3.Distance(leftBucketPivot.position, leftFrontWheel.position);
            
            float distance3 = Vector3.Distance(rightBucketPivot.position, rightCabinPivot.position);
            float distance4 = Vector3.Distance(rightBucketPivot.position, rightFrontWheel.position);

            // Mathf.Min returns one of its inputs, so an exact equality test finds the winner.
            // Ties resolve in the order tested: left cabin, left wheel, right cabin, right wheel.
            // Example: 2.0, 1.5, 2.2, 1.8 gives min 1.5, which matches distance2, so the result is
            // 1.
            float min = Mathf.Min(distance, distance2, distance3, distance4);

            if (min == distance)
            {
                return 0;
            } else if ( min == distance2 )
            {
                return 1;
            } else if ( min == distance3 )
            {
                return 0;
            } else if ( min == distance4 )
            {
                return 1;
            }

            // Reached only when none of the equality tests hold. It returns the cabin-pivot value
            // 0.
            return 0;
        }
    }
}
