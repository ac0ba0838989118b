/*
 * Builds and runs a dumper's AGX drivetrain. At initialization it chains the engine, the dry
 * clutch and gearbox from a DumperGearBox component, and a locked differential, then splits into
 * one gear branch per rear wheel, each ending in a rotational actuator on that wheel's hinge.
 * Braking uses hinge motors held at zero speed: new world hinges on the rear shaft bodies, plus
 * the front wheel hinges themselves. Each frame the base class first updates RPM, fuel and
 * ignition. Unless external input is allowed, keys, brake, over-rev retarder and side gear ratios
 * follow, and the throttle is then pushed to the engine in either case.
 */
using System;
using UnityEngine;

using AGXUnity;
using VehicleDynamics;

using Shaft = agxDriveTrain.Shaft;
using Vec3 = agx.Vec3;
using Vec3i = agx.Vec3i;
using Gear = agxDriveTrain.Gear;
using Hinge = agx.Hinge;
using CombustionEngine = agxDriveTrain.CombustionEngine;
using Differential = agxDriveTrain.Differential;
using PowerLine = agxPowerLine.PowerLine;
using Frame = agx.Frame;
using Quat = agx.Quat;
using LockController = AGXUnity.LockController;
using Constraint = AGXUnity.Constraint;
using ElementaryConstraint = AGXUnity.ElementaryConstraint;
using RigidBody = AGXUnity.RigidBody;
using Component = agxPowerLine.Component;
using Unit = agxPowerLine.Unit;
using RotationalUnit = agxPowerLine.RotationalUnit;
using RotationalActuator = agxPowerLine.RotationalActuator;
using RotationalDimension = agxPowerLine.RotationalDimension;
using TranslationalDimension = agxPowerLine.TranslationalDimension;
using Connector = agxPowerLine.Connector;
using PhysicalDimension = agxPowerLine.PhysicalDimension;

using Constraint1DOF = agx.Constraint1DOF;
using RangeReal = agx.RangeReal;
using LockJoint = agx.LockJoint;
using agxCollide;
using ConstraintType = AGXUnity.ConstraintType;

public class DumperDrivetrain : DriveTrainController,IThrotle
{
    [SerializeField] private RigidBody _bodyRigidbody = null;

    /*******************
     * WHEEL COMPONENTS
     * *****************/
    [SerializeField] private Constraint _frontLeftWheelCylindricalJoint = null;
    [SerializeField] private Constraint _frontRightWheelCylindricalJoint = null;
    [SerializeField] private Constraint _frontLeftHingeGO = null;
    [SerializeField] private Constraint _frontRightHingeGO = null;
    [SerializeField] private Constraint _backLeftHingeGO = null;
    [SerializeField] private Constraint _backRightHingeGO = null;

    //BRAKEs
    [SerializeField]
    public bool handBrake = false;
    
    /// <summary>
    /// Applied every frame as the left and right side gear ratios when external input is off; 1
    /// passes the differential output through unchanged.
    /// </summary>
    [Range(-1, 1)] private float _leftGearValue = 1;
    [Range(-1, 1)] private float _rightGearValue = 1;
    [SerializeField]
    private bool frontBrake;

    /// <summary>
    /// Service brake level, reapplied by Update each frame and scaled by 150000 into the brake
    /// motors' force limit.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float brakeValue;

    private Hinge _frontLeftHinge;
    private Hinge _frontRightHinge;
    private Hinge _backLeftHinge;
    private Hinge _backRightHinge;
    private LockController _frontLeftWheelLockController;
    private LockController _frontRightWheelLockController;
    private Gear _leftGear;
    private Gear _rightGear;
    
    
    [SerializeField]
    private float speedValue;
    
    //Brake vars*********************
    private Hinge _frontLeftBrakeHinge;
    private Hinge _frontRightBrakeHinge;
    private Hinge _backLeftBrakeHinge;
    private Hinge _backRightBrakeHinge;
    [SerializeField][Range(0f, 1f)]
    private float _throttle;
    
    [SerializeField] 
    private float time;
    
    [SerializeField]
    private float retardedBrakeValue;
    [SerializeField]
    private float fullBrakeValue;

    [SerializeField] 
    private float _brakeEfficiency;
    
    
    /// <summary>
    /// Toggled by the A key; it records only the keyboard request, not the engine's actual state.
    /// </summary>
    private bool _enableEngine = false;
    private DumperGearBox gearBox;
    public float NormalizedThrotle
    {
        get => _throttle;
        set => _throttle = value;
    }

    /// <summary>
    /// Chains differential → shaft → gear (ratio 1) → shaft → actuator, so the returned gear can
    /// rescale one side's speed. The hinge is built on the body reserved by the second shaft's
    /// rotational dimension, with its frame rotated so Z points along the shaft's world direction.
    /// Attached to the world, its motor serves as that side's brake.
    /// </summary>
    private (Gear gear ,Hinge hinge) CreateSideDrivetrain(Differential differential , RotationalActuator actuator)
    {
        //create shaft 1

        Shaft shaft1 = new Shaft();
        Gear gear = new Gear();
        gear.setGearRatio(1);
        differential.connect(shaft1);
        shaft1.connect(gear);
        
        //create shaft 2
        Shaft shaft2 = new Shaft();
        gear.connect(shaft2);
        shaft2.connect(actuator);
        //get wheel frame
        Frame f = new Frame();
        agx.RigidBody body = shaft2.getRotationalDimension().getOrReserveBody();
        f.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft2.getRotationalDimension().getWorldDirection()));
        Hinge hinge = new Hinge(body, f);
        GetSimulation().add(hinge);
        return (gear, hinge);
    }
    private Hinge CreateBackBrake(Differential differential, RotationalActuator actuator)
    {
        Shaft shaft1 = new Shaft();
        differential.connect(shaft1);
        shaft1.connect(actuator);
        //get wheel frame
        Shaft shaft2 = new Shaft();
        shaft2.connect(actuator);
        Frame f = new Frame();
        agx.RigidBody body = shaft2.getRotationalDimension().getOrReserveBody();
        f.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft2.getRotationalDimension().getWorldDirection()));
        Hinge hinge = new Hinge(body, f);
        this.GetSimulation().add(hinge);
        return hinge;
    }
    protected override bool Initialize()
    {
        // Must run first: it loads _engineParameters, which the CombustionEngine constructor below
        // needs.
        base.Initialize();
        
        //GearBox
        gearBox = GetComponent<DumperGearBox>();
        if(gearBox)
        {
            // The gearbox supplies the clutch and gearbox units connected in the chain below, so
            // it is initialized before they are used.
            gearBox.Initialize();
        }
        else
        {
            print("DumperDriveTrain: Gearbox not found.");
        }
            
        
        //LOCKS
        _frontLeftHinge = _frontLeftHingeGO.GetInitialized<Constraint>().Native.asHinge();
        _frontRightHinge = _frontRightHingeGO.GetInitialized<Constraint>().Native.asHinge();
        _backLeftHinge = _backLeftHingeGO.GetInitialized<Constraint>().Native.asHinge();
        _backRightHinge = _backRightHingeGO.GetInitialized<Constraint>().Native.asHinge();
        // The wheel hinges' speed controllers are switched off because the actuators drive these
        // hinges, and SetBrake drives the front hinges' motors directly.
        _frontLeftHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _frontRightHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _backLeftHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _backRightHingeGO.GetComponent<TargetSpeedController>().Enable = false;
        _powerLine = new PowerLine();
        GetSimulation().add(_powerLine);
        
        //ENGINE CREATION
        _combustionEngine = new CombustionEngine(_engineParameters);
        _combustionEngine.setThrottle(0.0);
        _powerLine.add(_combustionEngine);
        // Created disabled; StartEngine later enables it, triggered by the ignition flags or the A
        // key.
        _combustionEngine.setEnable(false);
        
        
        //DRIVE TRAIN
        Shaft engineOutput = new Shaft();
        Shaft clutchInput = new Shaft();
        Shaft clutchOutput = new Shaft();
        Differential differential = new Differential();
        // Locking makes both rear branches turn together, so only the side gear ratios can make
        // their speeds differ.
        differential.setLock(true);
        _combustionEngine.connect(engineOutput);
        engineOutput.connect(gearBox.AGXDryClutch);
        gearBox.AGXDryClutch.connect(clutchInput);
        clutchInput.connect(gearBox.AGXgearBox);
        gearBox.AGXgearBox.connect(clutchOutput);
        clutchOutput.connect(differential);

        //Actuators
        RotationalActuator frontRightActuator = new RotationalActuator(_frontRightHinge);
        RotationalActuator frontLeftActuator = new RotationalActuator(_frontLeftHinge);
        RotationalActuator backLeftActuator = new RotationalActuator(_backLeftHinge);
        RotationalActuator backRightActuator = new RotationalActuator(_backRightHinge);
        //Drivetrain
        (_rightGear, _backRightBrakeHinge)  = CreateSideDrivetrain(differential,backRightActuator);
        (_leftGear, _backLeftBrakeHinge)  = CreateSideDrivetrain(differential,backLeftActuator);
        
        //SET BRAKES FRONT TO LOCKS
        _frontLeftBrakeHinge = _frontLeftHinge;
        // The front wheel hinges double as front brakes, while the rear brakes are the world
        // hinges returned by CreateSideDrivetrain.
        _frontRightBrakeHinge = _frontRightHinge;
        
        // Index 1 picks the second LockController on each front cylindrical joint; SetSteering
        // writes its Position.
        _frontLeftWheelLockController = _frontLeftWheelCylindricalJoint.GetComponents<LockController>()[1];
        _frontRightWheelLockController = _frontRightWheelCylindricalJoint.GetComponents<LockController>()[1];
        CalculateMass();
        
        return true;
    }
    
    
    protected override void Update()
    {
        // base.Update reads RPM and fuel and may start or stop the engine before the inputs below
        // act.
        base.Update();

        if (!allowExternalInput)
        {
            KeyboardInputs();
            // The regular brake level is applied first, so the retarder can override the motor
            // forces for this frame while the engine over-revs.
            SetBrake(brakeValue);
            AutoRetarderBrakes();
        
            _leftGear.setGearRatio(_leftGearValue);
            _rightGear.setGearRatio(_rightGearValue);
        }
        
        speedValue = GetCurrentSpeed();
        // Written every frame outside the input branch, so the engine gets _throttle again even
        // after EngineController zeroed it.
        _combustionEngine.setThrottle(_throttle);
    }

    private void KeyboardInputs()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            // The A key flips the engine directly, but base.Update stops it again next frame
            // unless IgnitionEnabled is set.
            _enableEngine = !_enableEngine;
            StartEngine(_enableEngine);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Only flips the flag; the front motors change on the next SetBrake call.
            frontBrake = !frontBrake;
        }
    }

    public float GetPichtInclination()
    {
        // eulerAngles.x lies in 0..360, so angles from 180 upward become negative, e.g. 350°
        // becomes -10°.
        return _bodyRigidbody.transform.rotation.eulerAngles.x < 180 ?  _bodyRigidbody.transform.rotation.eulerAngles.x : _bodyRigidbody.transform.rotation.eulerAngles.x - 360;
    }

    public float GetInclinationPercent()
    {
        // Grade as rise over run in percent, e.g. tan(10°) × 100 ≈ 17.6.
        return Mathf.Tan(GetPichtInclination() * Mathf.Deg2Rad) * 100f;
    }

    public override float GetCurrentSpeed()
    {
        // Converts m/s to km/h (× 3.6) and rounds to one decimal, e.g. 4.17 m/s → 15.012 → 15.0.
        return Mathf.Round(GetSpeedMeterPerSecond() * 3.6f*10)/10 ;
    }

    public float GetSpeedMeterPerSecond()
    {
        // Uses the full velocity magnitude, so vertical and sideways motion count and reversing
        // still gives a positive speed.
        return _bodyRigidbody.LinearVelocity.magnitude;
    }
    public override void SetThrottle(float throttle)
    {
        _throttle = throttle;
    }
    protected override float GetRPM()
    {
        // Reports the gearbox's RPM instead of the base customRPM, so normalizedRPM, both
        // vibrations, Rpm and GetRPMmod follow the gearbox.
        return (float)Math.Round(gearBox.GetCustomRPMs(), 2);
    }

    public override void SetBrake(float value)
    {
        if (!handBrake)
        {
            // A motor held at zero speed with a force range of ±value × 150000 acts as a brake,
            // e.g. 0.4 → ±60000. Rear motors are enabled only when value is above 0. Front motors
            // follow frontBrake but use the same scaled force, so with value 0 they hold nothing.
            float MaxForceBackBrakes = value * 150000.0f;
            brakeValue = value;
            _backLeftBrakeHinge.getMotor1D().setEnable(value > 0);
            _backLeftBrakeHinge.getMotor1D().setSpeed(0);
            _backLeftBrakeHinge.getMotor1D().setForceRange(new RangeReal(-MaxForceBackBrakes, MaxForceBackBrakes));
            _backRightBrakeHinge.getMotor1D().setEnable(value > 0);
            _backRightBrakeHinge.getMotor1D().setSpeed(0);
            _backRightBrakeHinge.getMotor1D().setForceRange(new RangeReal(-MaxForceBackBrakes, MaxForceBackBrakes));
            _frontLeftBrakeHinge.getMotor1D().setEnable(frontBrake);
            _frontLeftBrakeHinge.getMotor1D().setSpeed(0);
            _frontLeftBrakeHinge.getMotor1D().setForceRange(new RangeReal(-MaxForceBackBrakes, MaxForceBackBrakes));
            _frontRightBrakeHinge.getMotor1D().setEnable(frontBrake);
            _frontRightBrakeHinge.getMotor1D().setSpeed(0);
            _frontRightBrakeHinge.getMotor1D().setForceRange(new RangeReal(-MaxForceBackBrakes, MaxForceBackBrakes));
        }
        else
        {
            // The handbrake ignores value, holds both rear motors with a fixed ±500000, and leaves
            // the front motors and brakeValue unchanged.
            float handBrakeForce = 500000.0f;
            _backLeftBrakeHinge.getMotor1D().setEnable(true);
            _backLeftBrakeHinge.getMotor1D().setSpeed(0);
            _backLeftBrakeHinge.getMotor1D()
                .setForceRange(new RangeReal(-handBrakeForce, handBrakeForce));
            _backRightBrakeHinge.getMotor1D().setEnable(true);
            _backRightBrakeHinge.getMotor1D().setSpeed(0);
            _backRightBrakeHinge.getMotor1D()
                .setForceRange(new RangeReal(-handBrakeForce, handBrakeForce));
        }
    }

    private void AutoRetarderBrakes()
    {
        // Uses raw engine RPM: every 100 RPM above _maxRPM adds 1 to the brake level, e.g. 2150
        // against 2000 → 1.5 → ±225000, with no clamp at 1. brakeValue is restored, so next
        // frame's SetBrake(brakeValue) returns to the regular level once RPM drops.
        if (_rpm >= _maxRPM)
        {
            float extraRPM = _rpm - _maxRPM; 
            float previousBrakeValue = brakeValue;
            SetBrake(extraRPM/100f);
            brakeValue = previousBrakeValue;
        }
    }

    private void SetMaxRPM(float rpm)
    {
        _maxRPM = rpm;
    }
    public void SetFrontBrakes(bool enabler)
    {
        // Takes effect on the next SetBrake call, which Update makes every frame when external
        // input is off.
        frontBrake = enabler;
    }

    public void SetHandBrake(bool enabler)
    {
        // While set, SetBrake applies the fixed rear handbrake force instead of the scaled value.
        handBrake = enabler;
    }

    public bool GetFrontBrakesState()
    {
        return frontBrake;
    }
    
    public void SetSteering(float steer)
    {
        // Both front wheels receive the same position; no per-wheel adjustment is made.
        _frontLeftWheelLockController.Position = steer;
        _frontRightWheelLockController.Position = steer;
    }
}
