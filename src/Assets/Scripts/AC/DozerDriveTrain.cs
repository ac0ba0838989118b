/*
 * Builds and drives an AGX power line for a two-track vehicle. One combustion engine feeds a
 * torque converter, a gearbox gear and a locked central differential, which splits to left and
 * right clutches and then to per-side locked differentials. Each side differential feeds six wheel
 * hinges, each through its own gear and paired with its own brake hinge. Initialize builds the
 * whole chain, and StartEngine(false) tears it down and rebuilds it. Each frame OnUpdate turns the
 * gear lever, sideways input and brake input into target ratios for both sides, eases toward them,
 * writes them into every gear of a side and toggles the side clutches. The same ratios and the
 * vehicle speed also drive the two track animators.
 */
using System;
using AGXUnity;
using agx;
using agxDriveTrain;
using agxPowerLine;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;

public class DozerDriveTrain : DriveTrainController, ITracksAGX, IThrotle
{
    #region fields
    /// <summary>
    /// Supplies the gear placed between the drive shaft and the central differential and the lever
    /// position read in UpdateSideways; it also receives the isTurning flag each frame.
    /// </summary>
    private DozerGearBox dozerGearBox;

    [SerializeField]
    private AGXUnity.Constraint _leftSprocket; 
    [SerializeField]
    private AGXUnity.Constraint _rightSprocket; 

    private agx.Hinge _leftHinge;
    private agx.Hinge _rightHinge;

    private agxDriveTrain.TorqueConverter _torqueConverter;

    private DryClutch _rightClutch;
    private Gear _rightGear;

    private DryClutch _leftClutch;
    private Gear _leftGear;
    
    private agxDriveTrain.Differential _differential;
    
    [SerializeField]
    private bool _enableEngine;
    [SerializeField]
    private float gearRatioValue = 100f;
    [SerializeField]
    private float animationMod = 2f;
    [SerializeField]
    private float animationTurningMod = 1.8f;

    /// <summary>
    /// Ratio given to the inner track on a gentle forward turn, meaning sideways input up to
    /// maxTurnThreshold; reverse uses its negation. At -0.3 the inner track runs slowly backwards
    /// while the outer track runs at 1.
    /// </summary>
    [SerializeField]
    private float lowTurningGearRange = -0.3f;
    /// <summary>
    /// Sideways input magnitude above which the inner track switches to full counter-rotation (-1
    /// forward, 1 reverse), so the two tracks run against each other.
    /// </summary>
    [SerializeField]
    private float maxTurnThreshold = 0.6f;

    /// <summary>
    /// Target engine RPM for seven throttle steps; CalculateCustomRPM indexes it with
    /// NormalizedThrotle*6 rounded, so the throttle has to stay within 0..1.
    /// </summary>
    private float[] rpmByThrottlePosition = new float[] {800, 1000, 1200, 1400, 1600, 1675, 1750 };

    private agx.Hinge _leftBrakeHinge;
    private agx.Hinge _rightBrakeHinge;

    [SerializeField]
    private bool brake;
    [SerializeField, Range(0f, 1f)]
    private float brakeValue;

    [SerializeField]
    private bool _rightClutchBool;
    [SerializeField]
    private bool _leftClutchBool;

    /// <summary>
    /// Hold the ratio last written into that side's gears; SetGearDirectionTracks compares new
    /// values against them to decide whether the gears need rewriting.
    /// </summary>
    [Range(-1, 1), SerializeField]
    private float _rightGearRange;
    [Range(-1, 1), SerializeField]
    private float _leftGearRange;

    [SerializeField]
    private AGXUnity.RigidBody _bodyRigidbody;

    [SerializeField]
    private float _middleRpms;

    [Range(0f, 1f)]
    public float minThrottleReference;
    [Range(0f, 1f)]
    public float maxThrottleReference;

    public float LeftTrackInput
    {
        get { return _leftGearRange; }
    }

    public float RightTrackInput
    {
        get { return _rightGearRange; }
    }

        
    /// <summary>
    /// Each array needs at least six hinge constraints, because Initialize wraps indexes 0 to 5 of
    /// each in rotational actuators.
    /// </summary>
    [SerializeField]
    private AGXUnity.Constraint[] leftWheels;
    [SerializeField]
    private AGXUnity.Constraint[] rightWheels;

    /// <summary>
    /// Filled by Initialize with one gear per wheel branch; SetGearValueLeft and SetGearValueRight
    /// write the side ratio into every entry.
    /// </summary>
    private Gear[] _leftGears;
    private Gear[] _rightGears;

    /// <summary>
    /// One brake hinge per wheel branch, attached to the body of that branch's output shaft; both
    /// SetBrake overloads drive their motors.
    /// </summary>
    private agx.Hinge[] _lefttBrakeHinges;
    private agx.Hinge[] _rightBrakeHinges;

    private agxDriveTrain.Differential _leftDifferential;
    private agxDriveTrain.Differential _rightDifferential;

    public Animator leftTrackAnim;
    public Animator rightTrackAnim;

    /// <summary>
    /// Multiplied by Time.deltaTime to give the Lerp fraction, so at 60 fps a track value closes 5%
    /// of the remaining gap each frame.
    /// </summary>
    [SerializeField]
    private float trackSmoothingSpeed = 3f;
    /// <summary>
    /// Rate per second at which _animationRamp climbs to 1; at 4 the turning animation reaches full
    /// speed in 0.25 s.
    /// </summary>
    [SerializeField]
    private float animationRampSpeed = 4f;

    private ExcavatorWheelsSteering steeringComponent;
    private ExcavatorController _excavatorController;
    private IRabbitTurtleComponent _rabbitTurtleComponent;
    private IXEBrakes _brakes;

    /// <summary>
    /// Refreshed only while IsWorking is true, so it keeps its last value otherwise.
    /// </summary>
    private float _normalizedSpeed;
    private float _angularSpeed;

    public float NormalizedForwardsInput { get; set; }
    public float NormalizedSidewaysInput { get; set; }
    public float NormalizedThrotle { get; set; }


    private bool initialized;

    private bool isTurning = false;
    /// <summary>
    /// Eased track ratios that UpdateSideways carries from frame to frame.
    /// </summary>
    private float currentLeftTrack;
    private float currentRightTrack;

    #endregion


    #region Methods

    /// <summary>
    /// Sideways input magnitude that must be exceeded once before the steering direction is read at
    /// all; after that, any nonzero input counts.
    /// </summary>
    private const float INITIAL_DEADZONE_THRESHOLD = 0.4f;
    private bool _steerInitialized = false;
    private bool isTurningRight;
    private float _animationRamp;

    protected override bool Initialize()
    {
        base.Initialize();
        // The arrays must exist before the CreateSideDriveTrainN results are stored in them and
        // before SetBrake iterates over them.
        InitArray();
        dozerGearBox = GetComponent<DozerGearBox>();
        steeringComponent = GetComponent<ExcavatorWheelsSteering>();
        _excavatorController = GetComponent<ExcavatorController>();
        _rabbitTurtleComponent = GetComponent<IRabbitTurtleComponent>();
        _brakes = GetComponent<IXEBrakes>();

        if (dozerGearBox)
            dozerGearBox.Initialize();
        else
            print("DozerDriveTrain: Gearbox not found.");

        // _powerLine, _combustionEngine and _engineParameters are inherited; a fresh power line is
        // built on every call, which is how StartEngine(false) rebuilds after ResetDriveTrain.
        _powerLine = new PowerLine();

        GetSimulation().add(_powerLine);

        _combustionEngine = new CombustionEngine(_engineParameters);
        // The engine starts with zero throttle and disabled; it is enabled later through
        // StartEngine(true).
        _combustionEngine.setThrottle(0);
        _powerLine.add(_combustionEngine);
        _combustionEngine.setEnable(false);

        // Create and configure our gears and such - we set up the driver line as designed.
        _torqueConverter = new TorqueConverter();

        _differential = new agxDriveTrain.Differential();
        // All three differentials are locked, so each one's outputs turn together; speed
        // differences between sides come from the per-wheel gear ratios and the side clutches.
        _differential.setLock(true);

        _leftDifferential = new agxDriveTrain.Differential();
        _leftDifferential.setLock(true);

        _rightDifferential = new agxDriveTrain.Differential();
        _rightDifferential.setLock(true);

        _leftClutch = new DryClutch();
        // The right clutch below is set up the same way; after setup, only setEngage in
        // SetLeftClutch and SetRightClutch changes either clutch.
        _leftClutch.setTorqueCapacity(1e6);
        _leftClutch.setTimeConstant(2);
        _leftClutch.setAutoLock(true);
        _leftClutch.setManualMode(true);
        _leftClutch.setLock(true);

        _rightClutch = new DryClutch();
        _rightClutch.setTorqueCapacity(1e6);
        _rightClutch.setTimeConstant(2);
        _rightClutch.setAutoLock(true);
        _rightClutch.setManualMode(true);
        _rightClutch.setLock(true);

        //init Actuators
        RotationalActuator _actuator0 = new RotationalActuator(leftWheels[0].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        // Each actuator wraps the native hinge of one wheel constraint, initialising the AGXUnity
        // constraint first; indexes 0 to 5 on each side are fixed here.
        RotationalActuator _actuator1 = new RotationalActuator(leftWheels[1].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator2 = new RotationalActuator(leftWheels[2].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator3 = new RotationalActuator(leftWheels[3].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator4 = new RotationalActuator(leftWheels[4].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator5 = new RotationalActuator(leftWheels[5].GetInitialized<AGXUnity.Constraint>().Native.asHinge());

        RotationalActuator _actuator6 = new RotationalActuator(rightWheels[0].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator7 = new RotationalActuator(rightWheels[1].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator8 = new RotationalActuator(rightWheels[2].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator9 = new RotationalActuator(rightWheels[3].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator10 = new RotationalActuator(rightWheels[4].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
        RotationalActuator _actuator11 = new RotationalActuator(rightWheels[5].GetInitialized<AGXUnity.Constraint>().Native.asHinge());


        //init Shafts
        Shaft shaftMotor = new Shaft();

        Shaft shaftDriveLine = new Shaft();

        // Left0 and Right0 carry the central differential outputs into the side clutches; Left1
        // and Right1 carry the clutch outputs into the side differentials.
        Shaft shaftLeft0 = new Shaft();
        Shaft shaftRight0 = new Shaft();
        Shaft shaftLeft1 = new Shaft();
        Shaft shaftRight1 = new Shaft();
        Shaft _shaftStep = new Shaft();

        //engine
        _combustionEngine.connect(shaftMotor);

        //torqueconverter
        shaftMotor.connect(_torqueConverter);
        // The chain continues into dozerGearBox.gear, so a DozerGearBox on the same object is
        // needed by this point.
        _torqueConverter.connect(shaftDriveLine);

        //shafttoTX
        shaftDriveLine.connect(dozerGearBox.gear);

        //tx to diff connection
        dozerGearBox.gear.connect(_shaftStep);

        //diff to right and left sides
        _shaftStep.connect(_differential);
        _differential.connect(shaftRight0);
        _differential.connect(shaftLeft0);

        // Per side the order is clutch, then locked differential, whose outputs become the six
        // wheel branches built below.
        shaftLeft0.connect(_leftClutch);
        _leftClutch.connect(shaftLeft1);
        shaftLeft1.connect(_leftDifferential);
        shaftRight0.connect(_rightClutch);
        _rightClutch.connect(shaftRight1);
        shaftRight1.connect(_rightDifferential);

        //1. geared txmission
        (_leftGears[0], _lefttBrakeHinges[0]) = CreateSideDriveTrainN(_leftDifferential, _actuator0);
        (_leftGears[1], _lefttBrakeHinges[1]) = CreateSideDriveTrainN(_leftDifferential, _actuator1);
        (_leftGears[2], _lefttBrakeHinges[2]) = CreateSideDriveTrainN(_leftDifferential, _actuator2);
        (_leftGears[3], _lefttBrakeHinges[3]) = CreateSideDriveTrainN(_leftDifferential, _actuator3);
        (_leftGears[4], _lefttBrakeHinges[4]) = CreateSideDriveTrainN(_leftDifferential, _actuator4);
        (_leftGears[5], _lefttBrakeHinges[5]) = CreateSideDriveTrainN(_leftDifferential, _actuator5);

        (_rightGears[0], _rightBrakeHinges[0]) = CreateSideDriveTrainN(_rightDifferential, _actuator6);
        (_rightGears[1], _rightBrakeHinges[1]) = CreateSideDriveTrainN(_rightDifferential, _actuator7);
        (_rightGears[2], _rightBrakeHinges[2]) = CreateSideDriveTrainN(_rightDifferential, _actuator8);
        (_rightGears[3], _rightBrakeHinges[3]) = CreateSideDriveTrainN(_rightDifferential, _actuator9);
        (_rightGears[4], _rightBrakeHinges[4]) = CreateSideDriveTrainN(_rightDifferential, _actuator10);
        (_rightGears[5], _rightBrakeHinges[5]) = CreateSideDriveTrainN(_rightDifferential, _actuator11);

        // SetBrake(1) runs after the hinge arrays are filled and leaves the vehicle fully braked
        // until input arrives; it reads _brakes, so an IXEBrakes component is required.
        CalculateMass();
        SetBrake(1);
        // Read by the spawn hooks so that a build and a reset are not run twice.
        initialized = true;
        return true;
    }

    /// <summary>
    /// Switching off removes the whole power line and builds a new one with a disabled engine,
    /// rather than only disabling the engine; switching on is passed to the base class.
    /// </summary>
    public override void StartEngine(bool enable)
    {

        // the engine has to be restarted
        if(enable == false)
        {
            ResetDriveTrain();
            Initialize();
        }
        else
        {
            base.StartEngine(enable);
        }
    }

    /// <summary>
    /// Resets only a built drive train; together with OnFinishSpawn, the initialized flag keeps the
    /// reset and the build from running twice whichever hook comes first.
    /// </summary>
    public override void OnStartSpawn()
    {
        // The sequence of object initialization is not clear.
        if (!initialized)
            return;

        ResetDriveTrain();
    }

    public override void OnFinishSpawn()
    {
        // The sequence of object initialization is not clear.
        if (initialized)
            return;
        Initialize();
    }

    /// <summary>
    /// Removes the power line from the simulation, disposes the engine and marks the drive train
    /// unbuilt, so Initialize can run again.
    /// </summary>
    private void ResetDriveTrain()
    {
        
        GetSimulation().remove(_powerLine);
        _combustionEngine.Dispose();
        initialized = false;
    }

    private void InitArray()
    {
        _leftGears = new Gear[6];
        _rightGears = new Gear[6];
        _lefttBrakeHinges = new agx.Hinge[6];
        _rightBrakeHinges = new agx.Hinge[6];
    }

    /// <summary>
    /// The Animator float "Speed" is the track's gear ratio times a modifier, so its sign follows
    /// the track's direction.
    /// </summary>
    private void SetLeftTrackAnimValue(float gearRange, float mod)
    {
        var speedModValue = (gearRange * mod);

        leftTrackAnim.SetFloat("Speed", speedModValue);
    }

    private void SetRightTrackAnimValue(float gearRange, float mod)
    {
        var speedModValue = (gearRange * mod);

        rightTrackAnim.SetFloat("Speed", speedModValue);
    }

    /// <summary>
    /// Applies one brake value to all twelve brake hinges as a motor held at speed 0 within a force
    /// range of value×1500×700 each way. Example: value 0.5 gives ±525,000; the parking brake
    /// replaces the value with 2, giving ±2,100,000 even when value is 0.
    /// </summary>
    public override void SetBrake(float value)
    {
        brakeValue = value;
        bool brake = brakeValue > 0 || _brakes.ParkingBrake;
        double brakeForce = (_brakes.ParkingBrake ? 2 : brakeValue) * (1500f*700f);

        foreach (var hinge in _lefttBrakeHinges)
        {
            hinge.getMotor1D().setEnable(brake);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForce, brakeForce));
        }

        foreach (var hinge in _rightBrakeHinges)
        {
            hinge.getMotor1D().setEnable(brake);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeForce, brakeForce) );

        }
    }

    /// <summary>
    /// Per-side variant without the parking-brake override; each side's motors are enabled only for
    /// a positive value. Example: left 1, right 0 gives ±1,050,000 on the left and disables the
    /// right.
    /// </summary>
    public void SetBrake(float left, float right)
    {
        float brakeValueL = left * (1500f*700f);
        float brakeValueR = right * (1500f * 700f);

        foreach (var hinge in _lefttBrakeHinges)
        {
            hinge.getMotor1D().setEnable(left > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeValueL, brakeValueL));
        }

        foreach (var hinge in _rightBrakeHinges)
        {
            hinge.getMotor1D().setEnable(right > 0);
            hinge.getMotor1D().setSpeed(0);
            hinge.getMotor1D().setForceRange(new agx.RangeReal(-brakeValueR, brakeValueR));
        }
    }

    protected override void CalculateCustomRPM()
    {
        // Example: throttle 0.5 gives index 3, or 1400 RPM; throttle 0.25 gives 1.5, which
        // Mathf.Round takes to the even value 2, or 1200 RPM.
        int clampedValue = (int)Mathf.Round(NormalizedThrotle * 6);

        // desiredRPM, customRPM and rpmAnimModifier are inherited; with the engine off the target
        // is 0, and customRPM then closes Time.deltaTime/rpmAnimModifier of the gap each frame.
        desiredRPM = IsEngineStarted() ? rpmByThrottlePosition[clampedValue] : 0;

        // Smoothly animate the RPM value with Lerp
        customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime / rpmAnimModifier);
    }

    public override float GetCurrentSpeed()
    {
        // Converts m/s to km/h and rounds to one decimal: 2.345 m/s becomes 8.442, then 84.42,
        // then 84, then 8.4.
        return Mathf.Round(GetSpeedMeterPerSecond() * 3.6f * 10) / 10f;
    }

    public float GetSpeedMeterPerSecond()
    {
        // Magnitude of the body's full velocity, including vertical and sideways motion; it is
        // never negative, so it carries no forward or reverse sign.
        return _bodyRigidbody.LinearVelocity.magnitude;
    }

    public void SetTracksDirectionAndClutch(float leftValue, float rightValue)
    {
    }

    private void SetClutch(float leftValue, float rightValue)
    {
        _leftClutchBool = leftValue > 0.01f || leftValue < -0.01f;
        _rightClutchBool = rightValue > 0.01f || rightValue < -0.01f;

        _leftClutch.setEngage(_leftClutchBool);
        _rightClutch.setEngage(_rightClutchBool);

    }

    private (Gear, DryClutch, agx.Hinge) CreateSideDriveTrain (agxDriveTrain.Differential differential, RotationalActuator actuator )
    {
        // Pre allocate objects
        agxDriveTrain.Shaft shaft0 = new agxDriveTrain.Shaft();
        agxDriveTrain.Shaft shaft1 = new agxDriveTrain.Shaft();
        agxDriveTrain.Shaft shaft2 = new agxDriveTrain.Shaft();

        Gear gear = new Gear();
        gear.setGearRatio(1);

        // Create a dry clutch and connect it in an appropriate way
        var clutch = new DryClutch();
        clutch.setTorqueCapacity(1e6);
        clutch.setTimeConstant(2);
        clutch.setAutoLock(true);
        clutch.setManualMode(true);
        clutch.setLock(true);

        // Let's construct the power line part.
        differential.connect(shaft0);
        shaft0.connect(clutch);
        clutch.connect(shaft2);
        shaft2.connect(gear);
        gear.connect(shaft1);
        shaft1.connect(actuator);

        Frame localFrame = new Frame();
        agx.RigidBody rb = shaft1.getRotationalDimension().getOrReserveBody();
        localFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft1.getRotationalDimension().getWorldDirection()));
        agx.Hinge hinge = new agx.Hinge(rb, localFrame);

        GetSimulation().add(hinge);
        
        return (gear, clutch, hinge);
    }

    /// <summary>
    /// Builds one wheel branch: differential output, shaft, gear (ratio 1 until the first
    /// SetGearValue call), shaft, wheel actuator. A hinge on the output shaft's rotational body,
    /// aligned with the shaft's world direction, is added to the simulation and returned as that
    /// wheel's brake.
    /// </summary>
    private (Gear, agx.Hinge) CreateSideDriveTrainN(agxDriveTrain.Differential differential, RotationalActuator actuator)
    {
        // Pre allocate objects
        agxDriveTrain.Shaft shaft0 = new agxDriveTrain.Shaft();
        agxDriveTrain.Shaft shaft1 = new agxDriveTrain.Shaft();
        Gear gear = new Gear();

        gear.setGearRatio(1);

        // Let's construct the power line part.
        differential.connect(shaft0);
        shaft0.connect(gear);
        gear.connect(shaft1);
        shaft1.connect(actuator);

        Frame localFrame = new Frame();
        agx.RigidBody rb = shaft1.getRotationalDimension().getOrReserveBody();
        localFrame.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaft1.getRotationalDimension().getWorldDirection()));
        agx.Hinge hinge = new agx.Hinge(rb, localFrame);

        GetSimulation().add(hinge);

        return (gear, hinge);
    }




    /// <summary>
    /// When not working, both tracks go to ratio 0, which also releases both clutches, and full
    /// brake is applied each frame; the throttle keeps its last value.
    /// </summary>
    public override void OnUpdate()
    {
        if (IsWorking())
        {
            UpdateSideways();

            SetThrottle();
            _normalizedSpeed = GetNormalizedSpeed();
        }
        else
        {
            SetGearDirectionTracks(0, 0);
            SetBrake(1);
        }
    }

    private void SetLeftClutch(bool enabler)
    {
        _leftClutchBool = enabler;
        _leftClutch.setEngage(enabler);
    }

    private void SetRightClutch(bool enabler)
    {
        _rightClutchBool = enabler;
        _rightClutch.setEngage(enabler);
    }

    private void SetGearDirection(float gearRange)
    {
        _rightGearRange = gearRange;
        _leftGearRange = gearRange;
        _leftGear.setGearRatio(gearRange);
        _rightGear.setGearRatio(gearRange);
    }

    /// <summary>
    /// Maps lever position, sideways input and brake input to target ratios per side, then eases
    /// the stored track values toward those targets.
    /// </summary>
    private void UpdateSideways()
    {
        int direction = 0;
        float leftGearRange = 0;
        float rightGearRange = 0;

        // Check initial deadzone threshold
        if (!_steerInitialized)
        {
            // Until this threshold is crossed, direction stays 0 and isTurning is not updated.
            if (Mathf.Abs(NormalizedSidewaysInput) > INITIAL_DEADZONE_THRESHOLD)
            {
                _steerInitialized = true;
            }
        }
        else
        {
            // Get steering direction (-1 left, 0 straight, 1 right)
            direction = GetSteeringDirection(NormalizedSidewaysInput);
            isTurning = direction != 0;
        }

        // Brake input is applied every frame first; the default case below overrides it with full
        // brake.
        SetBrake(_brakes.NormalizedBrake);

        // Set speeds based on gear and steer direction
        switch (dozerGearBox.leverGear)
        {
            case XEGearBox.LeverGears.F:
                {
                    // Forward right turn: the outer left track runs at 1 and the inner right track
                    // at lowTurningGearRange up to maxTurnThreshold, else at -1. With the
                    // defaults, input 0.5 gives right -0.3 and input 0.8 gives right -1, so the
                    // tracks counter-rotate.
                    if (direction > 0) 
                    {
                        leftGearRange = 1f;
                        rightGearRange = NormalizedSidewaysInput <= maxTurnThreshold ? lowTurningGearRange : -1;
                        isTurningRight = true;
                    }
                    else if (direction < 0) 
                    {
                        rightGearRange = 1f;
                        leftGearRange = NormalizedSidewaysInput >= -maxTurnThreshold ? lowTurningGearRange : -1;
                        isTurningRight = false;
                    }
                    else 
                    {
                        leftGearRange = 1f;
                        rightGearRange = 1f;
                    }
                    break;
                }
            case XEGearBox.LeverGears.R:
                {
                    // Reverse mirrors forward with the signs flipped: input 0.5 gives left -1 and
                    // right 0.3, while input 0.8 gives right 1.
                    if (direction > 0) 
                    {
                        leftGearRange = -1f;
                        rightGearRange = NormalizedSidewaysInput <= maxTurnThreshold ? -lowTurningGearRange : 1;
                        isTurningRight = true;
                    }
                    else if (direction < 0) 
                    {
                        rightGearRange = -1f;
                        leftGearRange = NormalizedSidewaysInput >= -maxTurnThreshold ? -lowTurningGearRange : 1;
                        isTurningRight = false;
                    }
                    else 
                    {
                        leftGearRange = -1f;
                        rightGearRange = -1f;
                    }
                    break;
                }
            // Any other lever position stops both sides, clears turning and brakes fully.
            default:
                leftGearRange = 0f;
                rightGearRange = 0f;
                isTurning = false;
                SetBrake(1f);
                break;
        }

        // When the two targets are nearly equal during a turn, the inner side is pulled 0.3 below
        // the outer side, floored at 0. With the defaults the spread is 1.3, so this does not
        // trigger; with lowTurningGearRange 0.9, a forward right turn gives 1 and 0.9, and right
        // becomes 0.7.
        if (Mathf.Abs(leftGearRange - rightGearRange) < 0.15f && isTurning)
        {
            if (isTurningRight)
                rightGearRange = Mathf.Max(leftGearRange - 0.3f, 0f);
            else
                leftGearRange = Mathf.Max(rightGearRange - 0.3f, 0f);
        }

        //Smoothly assigns tracks speeds
        currentLeftTrack = Mathf.Lerp(currentLeftTrack, leftGearRange, Time.deltaTime * trackSmoothingSpeed);
        currentRightTrack = Mathf.Lerp(currentRightTrack, rightGearRange, Time.deltaTime * trackSmoothingSpeed);

        dozerGearBox.isTurning = isTurning;

        SetGearDirectionTracks(currentLeftTrack, currentRightTrack);
    }

    private int GetSteeringDirection(float value)
    {
        if (value > 0)
            return 1;
        if (value < 0)
            return -1;
        return 0;
    }


    /// <summary>
    /// Rewrites a side's six gear ratios only when the value differs from the last one, releasing
    /// that side's clutch first. The clutch is re-engaged at the end for any nonzero ratio, so a
    /// ratio of 0 leaves that side declutched. While the eased value is still moving, this rewrite
    /// happens every frame.
    /// </summary>
    private void SetGearDirectionTracks(float leftGearRange, float rightGearRange)
    {
        if(_leftGearRange != leftGearRange)
        {
            SetLeftClutch(false);

            _leftGearRange = leftGearRange;
            SetGearValueLeft(_leftGearRange);
        }
            

        if(_rightGearRange != rightGearRange)
        {
            SetRightClutch(false);

            _rightGearRange = rightGearRange;
            SetGearValueRight(_rightGearRange);
        }
          
        UpdateTrackAnimations();

        if(steeringComponent != null)
            steeringComponent.SelectSteerDirection(leftGearRange, rightGearRange);

        SetLeftClutch(leftGearRange != 0);
        SetRightClutch(rightGearRange != 0);
    }

    private void UpdateTrackAnimations()
    {
        // On a gentle turn the animation speed ramps up from 0, and one side's modifier is
        // negated: the right side when turning right. Example: ramp 1, mod 1.8, right range -0.3
        // gives a right Speed of 0.54.
        if (isTurning && Mathf.Abs(NormalizedSidewaysInput) < 0.6f)
        {
            _animationRamp = Mathf.MoveTowards(_animationRamp, 1f, Time.deltaTime * animationRampSpeed);
            var animValue = animationTurningMod * _animationRamp;

            if (isTurningRight)
            {
                SetLeftTrackAnimValue(_leftGearRange, animValue);
                SetRightTrackAnimValue(_rightGearRange, -animValue);
            }
            else
            {
                SetLeftTrackAnimValue(_leftGearRange, -animValue);
                SetRightTrackAnimValue(_rightGearRange, animValue);
            }
        }
        else
        {
            // Otherwise the ramp restarts from 0; hard turns animate at animationTurningMod and
            // straight driving at a speed-scaled animationMod. Example: range 1, normalized speed
            // 0.5 and mod 2 give Speed 1.
            _animationRamp = 0f;
            float animationValue = (isTurning ? animationTurningMod : _normalizedSpeed * animationMod);
            SetLeftTrackAnimValue(_leftGearRange, animationValue);
            SetRightTrackAnimValue(_rightGearRange, animationValue);
        }
    }

    private void SetThrottle()
    {
        _combustionEngine.setThrottle(NormalizedThrotle);
    }

    private void SetGearValueLeft(float value)
    {
        // Writing the same ratio into all six gears keeps the wheels of one side turning together.
        foreach (var gear in _leftGears)
        {
            gear.setGearRatio(value);
        }
    }

    private void SetGearValueRight(float value)
    {
        foreach (var gear in _rightGears)
        {
            gear.setGearRatio(value);
        }
    }
    #endregion
}
