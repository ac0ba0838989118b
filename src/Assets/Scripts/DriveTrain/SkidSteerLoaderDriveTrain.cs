/*
 * Builds and drives a simulated power line for a tracked skid-steer loader with six driven wheel
 * hinges per side. Initialize chains engine, torque converter, the gearbox's gear and a locked
 * centre differential, then a dry clutch and a locked differential per side, and finally one gear
 * and one brake hinge per wheel. Each side's wheel gear ratios carry that side's direction and
 * speed. SetGearDirectionTracks is the main control path: it brakes any side whose input is zero,
 * changes ratios with the clutch released, re-engages clutches and passes throttle to the engine.
 * Update re-applies brakes from the parking brake every frame, and the spawn hooks tear down and
 * rebuild the power line, guarded by the initialized flag.
 */
using System;
using UnityEngine;
using agx;
using agxDriveTrain;
using AGXUnity;
using agxPowerLine;
using VehicleDynamics;
using Input = UnityEngine.Input;

public class SkidSteerLoaderDriveTrain : DriveTrainController, ITracksAGX, IThrotle
{
	/// <summary>
	/// Its AGXgear is placed between the torque converter and the centre differential, and its
	/// isTurning flag is set from the track inputs.
	/// </summary>
	private SkidSteerGearBox skidSteerGearBox;

	private Hinge _leftHinge;
	private Hinge _rightHinge;

	private TorqueConverter _torqueConverter;
	private DryClutch _rightClutch;
	private Gear _rightGear;
	private DryClutch _leftClutch;
	private Gear _leftGear;
	private Differential _differential;
	[SerializeField] private bool _enableEngine;
	
	[SerializeField] private float minTurnThrottle = 0.008f;
	[SerializeField] private float maxTurnThrottle = 0.016f;

	private Hinge _leftBrakeHinge;
	private Hinge _rightBrakeHinge;
	[SerializeField] private bool brake;
	[SerializeField, Range(0, 1f)] private float brakeValue;
	

    [SerializeField] private bool _rightClutchBool;
    [SerializeField] private bool _leftClutchBool;
    /// <summary>
    /// Last input per side in [-1, 1], written as the gear ratio of every wheel on that side, so
    /// the sign sets direction and 0 gives no drive; SetGearDirectionTracks also compares against
    /// it to detect a change.
    /// </summary>
    [SerializeField, Range(-1, 1f)] private float _rightGearRange;
    [SerializeField, Range(-1, 1f)] private float _leftGearRange;
    

    public float LeftTrackInput
    {
	    get { return _leftGearRange; }
    }

    public float RightTrackInput
    {
	    get { return _rightGearRange; }
    }

    [SerializeField] private AGXUnity.RigidBody _bodyRigidbody;
    [SerializeField] private AGXUnity.Constraint[] leftWheels;
    [SerializeField] private AGXUnity.Constraint[] rightWheels;
    /// <summary>
    /// Sized to six by InitArray and filled in Initialize, with index i matching wheel i of the
    /// same side.
    /// </summary>
    private Gear[] _leftGears;
    private Gear[] _rightGears;
    private Hinge[] _lefttBrakeHinges;
    private Hinge[] _rightBrakeHinges;
    private Differential _leftDifferential;
    private Differential _rightDifferential;

    /// <summary>
    /// Set at the end of Initialize and cleared by ResetDriveTrain, so the spawn hooks neither
    /// rebuild twice nor tear down an unbuilt line.
    /// </summary>
    private bool initialized;
    public float NormalizedForwardsInput { get; set; }
    public float NormalizedSidewaysInput { get; set; }
    public float NormalizedThrotle { get; set; } 
    private XEBrakes _brakes;

    protected override bool Initialize()
	{
		base.Initialize();
		// The arrays must exist before the tuple assignments below write into them.
		InitArray();
		_brakes = GetComponent<XEBrakes>();
		skidSteerGearBox = GetComponent<SkidSteerGearBox>();
		if (skidSteerGearBox)
		{
			skidSteerGearBox.Initialize();
		}
		else
		{
			print("SkidSteerDriveTrain: Gearbox not found.");
		}
		// A new power line is created on every call, because ResetDriveTrain removes the previous
		// one from the simulation.
		_powerLine = new PowerLine();
		GetSimulation().add(_powerLine);

		_combustionEngine = new CombustionEngine(_engineParameters);
		_combustionEngine.setThrottle(0.0);
		_powerLine.add(_combustionEngine);

		_combustionEngine.setEnable(false);

		_torqueConverter = new TorqueConverter();
		_differential = new Differential();
		_differential.setLock(true);
		
		_leftDifferential = new Differential();
		_leftDifferential.setLock(true);
		_rightDifferential = new Differential();
		_rightDifferential.setLock(true);

		_leftClutch = new DryClutch();
		// Both side clutches start locked in manual mode with a torque capacity of 1,000,000, so
		// drive passes through until setEngage changes it.
		_leftClutch.setTorqueCapacity(1000*1000);
		_leftClutch.setTimeConstant(2);
		_leftClutch.setAutoLock(true);
		_leftClutch.setManualMode(true);
		_leftClutch.setLock(true);

		_rightClutch = new DryClutch();
		_rightClutch.setTorqueCapacity(1000 * 1000);
		_rightClutch.setTimeConstant(2);
		_rightClutch.setAutoLock(true);
		_rightClutch.setManualMode(true);
		_rightClutch.setLock(true);

		// leftWheels and rightWheels must each hold at least six constraints; indexes 0 to 5 are
		// read directly, and fewer entries throw.
		var wheel1L = new RotationalActuator(leftWheels[0].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel2L = new RotationalActuator(leftWheels[1].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel3L = new RotationalActuator(leftWheels[2].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel4L = new RotationalActuator(leftWheels[3].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel5L = new RotationalActuator(leftWheels[4].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel6L = new RotationalActuator(leftWheels[5].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		
		var wheel1R = new RotationalActuator(rightWheels[0].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel2R = new RotationalActuator(rightWheels[1].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel3R = new RotationalActuator(rightWheels[2].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel4R = new RotationalActuator(rightWheels[3].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel5R = new RotationalActuator(rightWheels[4].GetInitialized<AGXUnity.Constraint>().Native.asHinge());
		var wheel6R = new RotationalActuator(rightWheels[5].GetInitialized<AGXUnity.Constraint>().Native.asHinge());

		// Packing power line and gears
		Shaft shaftEng = new Shaft();
		Shaft shaftLeftAxle = new Shaft();	
		Shaft shaftRightAxle = new Shaft();
		Shaft shaftDiffL = new Shaft();
		Shaft shaftDiffR = new Shaft();
		Shaft shaftLeftClutch = new Shaft();
		Shaft shaftRightClutch = new Shaft();

		// The chain runs engine shaft, torque converter, gearbox gear, centre differential, then
		// splits into a clutch and a differential for each side.
		_combustionEngine.connect(shaftEng);
		shaftEng.connect(_torqueConverter);
		_torqueConverter.connect(shaftLeftAxle);
		shaftLeftAxle.connect(skidSteerGearBox.AGXgear);
		skidSteerGearBox.AGXgear.connect(shaftRightAxle);
		
		shaftRightAxle.connect(_differential);
		_differential.connect(shaftDiffR);
		_differential.connect(shaftDiffL);
		shaftDiffL.connect(_leftClutch);
		_leftClutch.connect(shaftLeftClutch);
		shaftLeftClutch.connect(_leftDifferential);
		shaftDiffR.connect(_rightClutch);
		_rightClutch.connect(shaftRightClutch);
		shaftRightClutch.connect(_rightDifferential);

		(_leftGears[0], _lefttBrakeHinges[0]) = CreateSideDriveTrainN(_leftDifferential, wheel1L);
		(_leftGears[1], _lefttBrakeHinges[1]) = CreateSideDriveTrainN(_leftDifferential, wheel2L);
		(_leftGears[2], _lefttBrakeHinges[2]) = CreateSideDriveTrainN(_leftDifferential, wheel3L);
		(_leftGears[3], _lefttBrakeHinges[3]) = CreateSideDriveTrainN(_leftDifferential, wheel4L);
		(_leftGears[4], _lefttBrakeHinges[4]) = CreateSideDriveTrainN(_leftDifferential, wheel5L);
		(_leftGears[5], _lefttBrakeHinges[5]) = CreateSideDriveTrainN(_leftDifferential, wheel6L);
		
		(_rightGears[0], _rightBrakeHinges[0]) = CreateSideDriveTrainN(_rightDifferential, wheel1R);
		(_rightGears[1], _rightBrakeHinges[1]) = CreateSideDriveTrainN(_rightDifferential, wheel2R);
		(_rightGears[2], _rightBrakeHinges[2]) = CreateSideDriveTrainN(_rightDifferential, wheel3R);
		(_rightGears[3], _rightBrakeHinges[3]) = CreateSideDriveTrainN(_rightDifferential, wheel4R);
		(_rightGears[4], _rightBrakeHinges[4]) = CreateSideDriveTrainN(_rightDifferential, wheel5R);
		(_rightGears[5], _rightBrakeHinges[5]) = CreateSideDriveTrainN(_rightDifferential, wheel6R);

		// Runs after the brake hinges exist, so the vehicle starts with full brake force on every
		// wheel.
		CalculateMass();
		SetBrake(1f);
		initialized = true;
		return true;
	}
    /// <summary>
    /// Each frame SetBrake is called from the parking brake flag: full force on all wheels when
    /// set, brake motors disabled otherwise.
    /// </summary>
    protected override void Update()
	{
		base.Update();
		SetParkingBrake(_brakes.ParkingBrake);
	}

    /// <summary>
    /// Switching off does not call the base: it removes the power line and rebuilds it, leaving the
    /// engine at zero throttle and disabled with the brakes on.
    /// </summary>
    public override void StartEngine(bool enable)
    {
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
	    {
		    return;
	    }
	    ResetDriveTrain();
    }

    public override void OnFinishSpawn()
    {
	    if (initialized)
	    {
		    return;
	    }
	    Initialize();
    }

    /// <summary>
    /// Only the power line and engine are removed here; clearing the flag lets OnFinishSpawn
    /// rebuild.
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
	    _lefttBrakeHinges = new Hinge[6];
	    _rightBrakeHinges = new Hinge[6];
    }

    /// <summary>
    /// Scales value by 1,050,000 into a symmetric force range for each brake motor held at speed 0.
    /// For example, 0.5 gives ±525,000, and 0 or less disables the motor.
    /// </summary>
    public override void SetBrake(float value)
    {
	    brakeValue = value;
	    var force = value * 1050000;
	    
	    foreach (var hinge in _lefttBrakeHinges)
	    {
		    hinge.getMotor1D().setEnable(value > 0f);
		    hinge.getMotor1D().setSpeed(0d);
		    hinge.getMotor1D().setForceRange(new agx.RangeReal(-force, force));
	    }
	    foreach (var hinge in _rightBrakeHinges)
	    {
		    hinge.getMotor1D().setEnable(value > 0f);
		    hinge.getMotor1D().setSpeed(0d);
		    hinge.getMotor1D().setForceRange(new agx.RangeReal(-force, force));
	    }
    }
    
    /// <summary>
    /// Per-side variant of the call above; it does not update brakeValue.
    /// </summary>
    public void SetBrake(float left, float right)
    {
	    var forceLeft = left * 1050000;
	    var forceRight = right * 1050000;
	    
	    foreach (var hinge in _lefttBrakeHinges)
	    {
		    hinge.getMotor1D().setEnable(left > 0f);
		    hinge.getMotor1D().setSpeed(0d);
		    hinge.getMotor1D().setForceRange(new agx.RangeReal(-forceLeft, forceLeft));
	    }
	    foreach (var hinge in _rightBrakeHinges)
	    {
		    hinge.getMotor1D().setEnable(right > 0f);
		    hinge.getMotor1D().setSpeed(0d);
		    hinge.getMotor1D().setForceRange(new agx.RangeReal(-forceRight, forceRight));
	    }
    }

    /// <summary>
    /// Converts m/s to km/h and rounds to one decimal: 1.23 m/s gives 4.428, times 10 is 44.28,
    /// rounded 44, so 4.4.
    /// </summary>
    public override float GetCurrentSpeed()
    {
	    return Mathf.Round(GetSpeedMeterPerSecond() * 3.6f * 10.0f) / 10.0f;
    }

    public float GetSpeedMeterPerSecond()
    {
	    // Magnitude of the whole velocity vector, so the result is never negative, even when
	    // reversing.
	    return _bodyRigidbody.LinearVelocity.magnitude;
    }
    
    /// <summary>
    /// Inputs pass only with the engine started and the parking brake off; otherwise both sides get
    /// 0, which brakes them and releases their clutches.
    /// </summary>
    public void SetTracksDirectionAndClutch(float leftValue, float rightValue)
    {
	    if(IsEngineStarted() && !_brakes.ParkingBrake)
	    {
		    SetGearDirectionTracks(leftValue, rightValue);
		    return;
	    }
	    SetGearDirectionTracks(0, 0);
    }

    private void SetParkingBrake(bool parkingBrake)
    {
	    var value = parkingBrake ? 1f : 0f;
	    SetBrake(value);
    }

    /// <summary>
    /// Dead band of ±0.01: for example, 0.005 leaves the clutch disengaged and 0.02 engages it.
    /// </summary>
    private void SetClutch(float leftValue, float rightValue)
    {
	    _leftClutchBool = leftValue > 0.01f || leftValue < -0.01f;
	    _rightClutchBool = rightValue > 0.01f || rightValue < -0.01f;
		_leftClutch.setEngage(_leftClutchBool);
		_rightClutch.setEngage(_rightClutchBool);
    }
    
    private (Gear, DryClutch, Hinge) CreateSideDriveTrain(Differential differential, RotationalActuator actuator)
    {
	    Shaft shaftL1 = new Shaft();
	    Shaft shaftL2 = new Shaft();

	    Shaft shaftEngL = new Shaft();
	    Gear gearL = new Gear();
	    gearL.setGearRatio(1.0);

	    // Clutch setup
	    var clutch = new DryClutch();
	    clutch.setTorqueCapacity(1000 * 1000);
	    clutch.setTimeConstant(2);
	    clutch.setAutoLock(true);
	    clutch.setManualMode(true);
	    clutch.setLock(true);
	    
	    differential.connect(shaftL1);
	    shaftL1.connect(clutch);
	    clutch.connect(shaftEngL);
	    shaftEngL.connect(gearL);
	    gearL.connect(shaftL2);
	    shaftL2.connect(actuator);

	    agx.Frame frameL = new agx.Frame();
	    agx.RigidBody bodyL = shaftL2.getRotationalDimension().getOrReserveBody();
	    frameL.setLocalRotate(new agx.Quat(Vec3.Z_AXIS(), shaftL2.getRotationalDimension().getWorldDirection()));
	    Hinge hingeL = new Hinge(bodyL, frameL);
	    GetSimulation().add(hingeL);
	    return (gearL, clutch, hingeL);
    }
    
    /// <summary>
    /// Links differential, shaft, unit-ratio gear, shaft and wheel actuator. It then adds a hinge
    /// on the body reserved for the output shaft's rotation, rotated so its Z axis follows the
    /// shaft's world direction, and returns it for braking.
    /// </summary>
    private (Gear, Hinge) CreateSideDriveTrainN(Differential differential, RotationalActuator actuator)
    {
	    Shaft shaftL1 = new Shaft();
	    Shaft shaftL2 = new Shaft();
	    
	    Gear gearL = new Gear();
	    gearL.setGearRatio(1.0);
	    
	    differential.connect(shaftL1);
	    shaftL1.connect(gearL);
	    gearL.connect(shaftL2);
	    shaftL2.connect(actuator);

	    agx.Frame frameL = new agx.Frame();
	    agx.RigidBody bodyL = shaftL2.getRotationalDimension().getOrReserveBody();
	    frameL.setLocalRotate(new Quat(Vec3.Z_AXIS(), shaftL2.getRotationalDimension().getWorldDirection()));
	    Hinge hingeL = new Hinge(bodyL, frameL);
	    GetSimulation().add(hingeL);
	    return (gearL, hingeL);
    }
    
    protected override void CalculateCustomRPM()
    {
	    // Throttle 0..1 is scaled onto _minRPM.._maxRPM while the engine runs, and is 0 otherwise.
	    desiredRPM = IsEngineStarted() ? MathUtils.Scale(NormalizedThrotle, 0, 1f, _minRPM, _maxRPM) : 0;
	    // Eases toward the target each frame: with deltaTime 0.02 and rpmAnimModifier 0.5, the RPM
	    // moves 4% of the remaining gap.
	    customRPM = Mathf.Lerp(customRPM, desiredRPM, Time.deltaTime / rpmAnimModifier);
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
    
    /// <summary>
    /// Sets the same ratio on both sides without touching the clutches or brakes.
    /// </summary>
    public void SetGearDirection(float gearRange)
    {
		_rightGearRange = gearRange;
		_leftGearRange = gearRange;
	    SetGearValueLeft(gearRange);
		SetGearValueRight(gearRange);
    }
    
    public void SetGearDirectionTracks(float leftGearRange, float rightGearRange)
    {
	    // A side with zero input gets full brake force and a side with nonzero input gets none.
	    SetBrake(leftGearRange == 0 ? 1 : 0, rightGearRange == 0 ? 1 : 0);
	    
	    if (_leftGearRange != leftGearRange)
	    {
		    // The clutch is released before the ratio changes, and engagement is decided again
		    // below.
		    SetLeftClutch(false);
		    _leftGearRange = leftGearRange;
		    SetGearValueLeft(_leftGearRange);
	    }

	    if (_rightGearRange != rightGearRange)
	    {
		    SetRightClutch(false);
		    _rightGearRange = rightGearRange;
		    SetGearValueRight(_rightGearRange);
	    }


	    if (leftGearRange == 0)
		    SetLeftClutch(false);
	    else
		    SetLeftClutch(true);


	    if (rightGearRange == 0)
		    SetRightClutch(false);
	    else
		    SetRightClutch(true);
	    
	    // Any difference between the sides counts as turning, for example left 1 and right -1 to
	    // spin in place.
	    skidSteerGearBox.isTurning = leftGearRange != rightGearRange;
	    // Throttle is passed to the engine only while a side has input; with both at zero the
	    // engine keeps its last throttle.
	    SetThrottle(leftGearRange != 0 || rightGearRange != 0);
    }

    private void SetThrottle(bool tracksInput)
    {
	    if (!tracksInput) return;
	    _combustionEngine.setThrottle(NormalizedThrotle);
    }

    private void SetGearValueLeft(float value)
    {
	    foreach (var gear in _leftGears)
	    {
		    // The input itself becomes the ratio, so -1 reverses the wheel and 0.5 halves its
		    // speed relative to the side differential.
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
}
