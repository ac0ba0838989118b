/*
 * Builds and runs an AGX power line for a tracked excavator. The engine drives a torque converter,
 * an optional gearbox gear and a locked differential, which then splits into one clutch, gear and
 * actuator per sprocket hinge. Initialize builds this graph and adds it to the simulation, and
 * ResetDriveTrain removes it and disposes the engine; StartEngine(false) and the spawn callbacks
 * pair these two calls so the graph is rebuilt each time. Each track is steered by its own gear
 * ratio (sign gives direction), clutch engagement, and a brake hinge that holds the track still
 * when its input is zero. Engine throttle comes from the gearbox ratio, not from a throttle input.
 */
using System;
using AGXUnity;
using UnityEngine;
using agxDriveTrain;
using agxPowerLine;
using agx;
using Vector3 = UnityEngine.Vector3;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;

public class ExcavatorDriveTrain : DriveTrainController, ITracksAGX
{
    /// <summary>
    /// Looked up on the same GameObject in Initialize. When it is missing, the torque converter
    /// output is wired straight to the differential.
    /// </summary>
    private ExcavatorGearBox excavatorGearBox;
    
    [SerializeField]
    private AGXUnity.Constraint _leftSprocket;

    [SerializeField]
    private AGXUnity.Constraint _rightSprocket;

    /// <summary>
    /// Native hinges of the sprocket constraints. The side drive trains drive these through
    /// rotational actuators.
    /// </summary>
    private Hinge _leftHinge, _rightHinge;

    private TorqueConverter _torqueConverter;

    private DryClutch _rightClutch;
    private Gear _rightGear;
    private DryClutch _leftClutch;
    private Gear _leftGear;

    private Differential _differential;

    [SerializeField]
    private bool _enableEngine = default;

    /// <summary>
    /// Created by CreateSideDriveTrain on the body of each side's output shaft. A motor held at
    /// zero speed with a bounded force range makes each one act as a brake.
    /// </summary>
    private Hinge _leftBrakeHinge;
    private Hinge _rightBrakeHinge;

    [SerializeField]
    private bool brake;
    
    [SerializeField, Range(0.0f,1.0f)]
    private float brakeValue;

    public float NormalizedForwardsInput { get; set; }
    public float NormalizedSidewaysInput { get; set; }

    [SerializeField]
    private bool _rightClutchBool;

    [SerializeField]
    private bool _leftClutchBool;

    /// <summary>
    /// Current gear ratio of each track. SetGearDirectionTracks compares new input against these to
    /// tell when a ratio has changed.
    /// </summary>
    [SerializeField, Range(-1.0f, 1.0f)]
    private float _rightGearRange;
    [SerializeField, Range(-1.0f, 1.0f)]
    private float _leftGearRange;

    public float LeftTrackInput
    {
        get { return _leftGearRange; }
    }
    public float RightTrackInput
    {
        get { return _rightGearRange; }
    }

    [SerializeField]
    private AGXUnity.RigidBody _bodyRigidbody;

    [SerializeField]
    private float gearRatioValue = 100f;

    /// <summary>
    /// Midpoint of the RPM range. Turtle mode uses the lower half and normal mode the upper half,
    /// so min 800 and max 2000 give 1400.
    /// </summary>
    private float _middleRpms;
    [Range(0.0f, 1.0f)]
    public float minThrottleReference, maxThrottleReference;

    private ExcavatorController _excavatorController;

    /// <summary>
    /// Set at the end of Initialize and cleared by ResetDriveTrain. The spawn callbacks check it so
    /// the graph is neither built twice nor torn down when it does not exist.
    /// </summary>
    private bool initialized;

    public override void InjectDependencies(IContainer container)
    {
        base.InjectDependencies(container);        
        _excavatorController = container.GetVehicleComponent<ExcavatorController>();
    }
    protected override bool Initialize()
    {
        base.Initialize();
        _middleRpms = _minRPM + (_maxRPM - _minRPM) * .5f;

        excavatorGearBox = GetComponent<ExcavatorGearBox>();
        if (excavatorGearBox)
        {
            excavatorGearBox.Initialize();
        }
        else
        {
            print("ExcavatorDriveTrain: Gearbox not found.");
        }

        
        // Disable the target speed controllers on the sprockets. We don't
        // need it since we're going to drive the side drive train with
        // brakes instead.
        _leftSprocket.GetComponent<TargetSpeedController>().Enable = false;
        _rightSprocket.GetComponent<TargetSpeedController>().Enable = false;

        _leftHinge = _leftSprocket.GetInitialized<AGXUnity.Constraint>().Native.asHinge();
        _rightHinge = _rightSprocket.GetInitialized<AGXUnity.Constraint>().Native.asHinge();

        _powerLine = new PowerLine();
        GetSimulation().add(_powerLine);

        _combustionEngine = new CombustionEngine(_engineParameters);
        // The engine is created with zero throttle and disabled. SetTracksThrottle sets the
        // throttle later.
        _combustionEngine.setThrottle(.0);

        _powerLine.add(_combustionEngine);

        _combustionEngine.setEnable(false);

        _torqueConverter = new TorqueConverter();
        _torqueConverter.setPumpDiameter(.2f);
        _differential = new Differential();
        // A locked differential turns both outputs together. Any speed difference between the
        // tracks comes only from each side's gear, clutch and brake.
        _differential.setLock(true);

        var leftActuator = new RotationalActuator(_leftHinge);
        var rightActuator = new RotationalActuator(_rightHinge);

        var shaft1 = new Shaft();
        var shaft2 = new Shaft();
        var shaft3 = new Shaft();

        // Power flows in this order: engine, torque converter, optional gearbox gear, then
        // differential.
        _combustionEngine.connect(shaft1);
        shaft1.connect(_torqueConverter);
        _torqueConverter.connect(shaft2);
        if (excavatorGearBox)
        {
            shaft2.connect(excavatorGearBox.AGXgear);
            excavatorGearBox.AGXgear.connect(shaft3);
            shaft3.connect(_differential);
        }
        else
        {
            shaft2.connect(_differential);
        }

        (_rightGear, _rightClutch, _rightBrakeHinge) = CreateSideDriveTrain(_differential, rightActuator);
        (_leftGear, _leftClutch, _leftBrakeHinge) = CreateSideDriveTrain(_differential, leftActuator);
        CalculateMass();
        
        initialized = true;
        return true;
    }
    public override void StartEngine(bool enable)
    {
        // Stopping the engine tears down the whole graph and builds it again, which returns the
        // engine to its disabled, zero-throttle state.
        if (!enable)
        {
            ResetDriveTrain();
            Initialize();
            return;
        }
        base.StartEngine(enable);
    }
    
    public override void OnStartSpawn()
    {
        if (!initialized)
            return;
        ResetDriveTrain();
    }
    public override void OnFinishSpawn()
    {
        if (initialized)
            return;
        
        Initialize();
    }
    
    private void ResetDriveTrain()
    {
        GetSimulation().remove(_powerLine);
        GetSimulation().remove(_leftBrakeHinge);
        GetSimulation().remove(_rightBrakeHinge);
        _combustionEngine.Dispose();
        initialized = false;
    }

    protected override void Update()
    {
        base.Update();
    }
    
    public override void SetBrake(float value)
    {
        brakeValue = value;
        // The input is scaled into a symmetric force limit, so 0.5 gives ±525000. With the motor
        // speed at zero, the hinge resists rotation up to that force, and a value of zero disables
        // the brake motor.
        var brakeForceForTrack = value * 1050000f;

        _leftBrakeHinge.getMotor1D().setEnable(value > 0);
        _leftBrakeHinge.getMotor1D().setSpeed(0);
        _leftBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForceForTrack, brakeForceForTrack));
        
        _rightBrakeHinge.getMotor1D().setEnable(value > 0);
        _rightBrakeHinge.getMotor1D().setSpeed(0);
        _rightBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForceForTrack, brakeForceForTrack));
    }
    
    public void SetBrake(float left, float right)
    {
        // Per-track version. SetGearDirectionTracks calls it with 1 or 0 for each side.
        var brakeForceForLeft = left * 1050000f;
        var brakeForceForRight = right * 1050000f;
        _leftBrakeHinge.getMotor1D().setEnable(left > 0);
        _leftBrakeHinge.getMotor1D().setSpeed(0);
        _leftBrakeHinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForceForLeft, brakeForceForLeft));
        _rightBrakeHinge.getMotor1D().setEnable(right > 0);
        _rightBrakeHinge.getMotor1D().setSpeed(0);
        _rightBrakeHinge.getMotor1D().setForceRange(
            new agx.RangeReal(-brakeForceForRight, brakeForceForRight));
    }
    
    /// <summary>
    /// Since we will have no Throttle input with this, we need to set the RPM as if we had one.
    /// The RPM range is calculated between all the Gearbox Gears the excavator has.
    /// </summary>
    protected override void CalculateCustomRPM()
    {
        if (excavatorGearBox.IsTurtleModeActive())
        {
            // Gives 0 when the engine is off. Otherwise gearWheelValue is mapped from 0–1 into the
            // lower half of the RPM range.
            desiredRPM = IsEngineStarted() ? MathUtils.Scale(excavatorGearBox.gearWheelValue, 0, 1, _minRPM, _middleRpms) : 0f;
        }
        else
        {
            desiredRPM = IsEngineStarted() ? MathUtils.Scale(excavatorGearBox.gearWheelValue, 0, 1, _middleRpms, _maxRPM) : 0f;
        }

        
        // Moves customRPM toward desiredRPM by a fraction of deltaTime/rpmAnimModifier each frame.
        // Mathf.Lerp clamps that fraction at 1, so a long frame jumps straight to the target.
        customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime/rpmAnimModifier);
        
    }
    
    public override float GetCurrentSpeed()
    {
        // Converts m/s to km/h and rounds to one decimal, so 2.54 m/s becomes 9.1.
        return (float) Mathf.Round(GetSpeedMeterPerSecond() * 3.6f * 10f) / 10f;
    }
    
    
    public float GetSpeedMeterPerSecond()
    {
        // Magnitude has no direction, so reverse travel also reads as positive.
        return _bodyRigidbody.LinearVelocity.magnitude;
    }

    public void SetTracksDirectionAndClutch(float leftValue, float rightValue)
    {
        // Track input is ignored while the engine is off.
        if (IsEngineStarted())
        {
            SetGearDirectionTracks(leftValue, rightValue);
            SetClutch(leftValue, rightValue);
        }
    }
    
    private void SetClutch(float leftValue, float rightValue)
    {
        // A dead band of ±0.01 keeps tiny inputs from engaging a clutch.
        _leftClutchBool = leftValue > 0.01f || leftValue < -0.01f;
        _rightClutchBool = rightValue > 0.01f || rightValue < -0.01f;
        
        _leftClutch.setEngage(_leftClutchBool);
        _rightClutch.setEngage(_rightClutchBool);
    }
    private (Gear, DryClutch, Hinge) CreateSideDriveTrain(Differential differential, RotationalActuator actuator)
    {
        var shaft1 = new Shaft();
        var shaft2 = new Shaft();
        var shaft3 = new Shaft();
        var gear = new Gear();
        // The ratio starts at 1. SetGearDirection and SetGearDirectionTracks later set it to the
        // track input, so its sign sets the direction of the track.
        gear.setGearRatio(1f);
        var clutch = new DryClutch();
        clutch.setTorqueCapacity(1000000);
        clutch.setTimeConstant(2);
        clutch.setAutoLock(true);
        // In manual mode engagement is controlled only through setEngage. The clutch starts
        // locked, and auto-lock is enabled.
        clutch.setManualMode(true);
        clutch.setLock(true);

        // Each side runs differential, shaft, clutch, shaft, gear, shaft, actuator.
        differential.connect(shaft1);
        shaft1.connect(clutch);
        clutch.connect(shaft3);
        shaft3.connect(gear);
        gear.connect(shaft2);
        shaft2.connect(actuator);
        
        var f1 = new Frame();
        var body = shaft2.getRotationalDimension().getOrReserveBody();
        // Rotates the frame's Z axis onto the output shaft's world rotation axis. The single-body
        // hinge then constrains rotation about that axis against the world, and its motor serves
        // as the track brake.
        f1.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft2.getRotationalDimension().getWorldDirection()));
        var hinge = new Hinge(body, f1);
        GetSimulation().add(hinge);
        return (gear, clutch, hinge);
    }
    
    private void KeyboardInputs()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            _enableEngine = !_enableEngine;
            StartEngine(_enableEngine);
        }

        Input.GetKeyDown(KeyCode.B);
    }
    public void SetLeftClutch(bool enabler)
    {
        _leftClutchBool = enabler;
        _leftClutch.setEngage(enabler);
    }

    public void SetRightClutch(bool enabler)
    {
        _rightClutchBool = enabler;
        _rightClutch.setEngage(enabler);
    }
    public void SetGearDirection(float gearRange)
    {
        // Sets both tracks to the same ratio. Clutches and brakes are left as they are.
        _rightGearRange = gearRange;
        _leftGearRange = gearRange;
        _leftGear.setGearRatio(gearRange);
        _rightGear.setGearRatio(gearRange);
    }

    public void SetGearDirectionTracks(float leftGearRange, float rightGearRange)
    {
        // Fully brakes a track whose input is exactly zero and releases the brake on any other
        // value.
        SetBrake(leftGearRange == 0 ? 1 : 0, rightGearRange == 0 ? 1 : 0);
        
        // On a change, the clutch is disengaged before the ratio is swapped. For example, going
        // from 0.5 to -0.5 opens the clutch, sets -0.5, and the nonzero input below engages it
        // again.
        if (_leftGearRange != leftGearRange)
        {
            SetLeftClutch(false);
            _leftGearRange = leftGearRange;
            _leftGear.setGearRatio(leftGearRange);
        }

        if (_rightGearRange != rightGearRange)
        {
            SetRightClutch(false);
            _rightGearRange = rightGearRange;
            _rightGear.setGearRatio(rightGearRange);
        }
        
        SetLeftClutch((leftGearRange != 0));
        SetRightClutch((rightGearRange != 0));

        // The engine gets throttle when either track has nonzero input.
        SetTracksThrottle(leftGearRange != 0 || rightGearRange != 0);
    }

    private void SetTracksThrottle(bool trackInput)
    {
        var throttle = 0f;
        if (trackInput)
        {
            // Mirrors the gear ratio within its range before normalising, so the highest ratio
            // gives minThrottleReference and the lowest gives maxThrottleReference. With min 1 and
            // max 4, a ratio of 4 becomes 1, which normalises to 0.
            throttle = MathUtils.Scale(MathUtils.Scale(excavatorGearBox.maxGearRatio - excavatorGearBox.gearRatio + excavatorGearBox.minGearRatio, excavatorGearBox.minGearRatio, excavatorGearBox.maxGearRatio, 0f, 1f), 0f, 1f, minThrottleReference, maxThrottleReference);
        }

        _combustionEngine.setThrottle(throttle);
    }
    
}
