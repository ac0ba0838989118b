/*
 * Simulates a six-wheeled diesel-electric vehicle. A diesel engine drives a Brake block named
 * alternator on a hidden seventh wheel, and two electric motors each drive one rear wheel pair
 * through a reduction gear and a viscous differential. Each physics step, DoUpdateBlocks reads the
 * integer input channel and resolves the gear mode. It sets the engine throttle from a target rpm
 * and tracks the vehicle load, then applies the throttle-lock and auto-retarder PID limits before
 * UpdateRearAxle turns the result into motor and brake torques. DoUpdateData then writes the
 * feedback channel and rolling-torque values back. The shared acMotors settings are rewritten at
 * runtime and restored in OnFinalize.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;
using EdyCommonTools;


namespace VehiclePhysics.Specialized
{

public class VPDieselElectricController2 : VehicleBase
{
	[Header("Diesel Electric Controller")]
	public VPWheelCollider wheelFL;
	public VPWheelCollider wheelFR;
	public VPWheelCollider wheelRL0;
	public VPWheelCollider wheelRR0;
	public VPWheelCollider wheelRL1;
	public VPWheelCollider wheelRR1;
	/// <summary>
	/// Only carries the engine and alternator blocks; it is hidden and disabled at init and never
	/// receives brake torque.
	/// </summary>
	public VPWheelCollider dummyWheel;

	public TireFriction tireFriction = new TireFriction();
	public Steering.Settings steering = new Steering.Settings();

	[Header("Load Monitor")]
	public float unloadedWeight = 200000.0f;
	/// <summary>
	/// ComputeLoadRatio maps the measured weight between unloadedWeight and loadedWeight onto 0..1,
	/// clamping outside that range.
	/// </summary>
	public float loadedWeight = 500000.0f;
	/// <summary>
	/// Per-second factor of the lerp toward the measured load ratio, so small values make the ratio
	/// follow load changes slowly.
	/// </summary>
	[Range(0.001f, 2.0f)]
	public float loadChangeSensitivity = 0.2f;
	/// <summary>
	/// When on, motor regen power, torque and brake gain follow the load ratio; turning it off
	/// restores the values captured when it was switched on.
	/// </summary>
	[Space(5)]
	public bool dynamicRegen = false;

	[Header("Diesel Generator")]
	public Engine.Settings engine = new Engine.Settings();
	/// <summary>
	/// Also fixes the rpm-to-power ratio: at this engine rpm the motors get the full maxPower
	/// captured at init.
	/// </summary>
	public float engineOperationRpm = 1800.0f;
	public float engineLowOperationRpm = 1600.0f;
	public float engineBrakeRpm = 1600.0f;
	public float engineBodyMotionRpm = 1500.0f;
	public float engineRetarderModeRpm = 1300.0f;
	/// <summary>
	/// Seconds the auto retarder must stay continuously active in a forward gear before the engine
	/// target drops to engineRetarderModeRpm.
	/// </summary>
	public float engineRetarderModeTime = 8.0f;
	/// <summary>
	/// Rate in rpm per second at which the engine target rpm moves toward its new target.
	/// </summary>
	public float engineRpmChangeRate = 300.0f;

	[Header("AC Motors")]
	public ElectricMotor.Settings acMotors = new ElectricMotor.Settings();
	/// <summary>
	/// Written to both reduction gears every update, so edits take effect while running.
	/// </summary>
	public float motorReductionRatio = 35.0f;

	/// <summary>
	/// The unloaded and loaded regen values are blended by load ratio only while dynamicRegen is
	/// on.
	/// </summary>
	public float unloadedRegenPower = -2000.0f;
	public float unloadedRegenTorque = -11000.0f;
	public float unloadedBrakeGain = 120.0f;

	public float loadedRegenPower = -4000.0f;
	public float loadedRegenTorque = -20000.0f;
	public float loadedBrakeGain = 220.0f;

	[Header("Transmission")]
	public float gearChangeMaxSpeedKph = 3.0f;
	/// <summary>
	/// gearChangeMaxSpeedKph rejects a switch into modes 4 or 5 while rolling backward, or into
	/// mode 2 while rolling forward, faster than this.
	/// </summary>
	public float maxSlowSpeedKph = 13.0f;
	public float maxReverseSpeedKph = 13.0f;
	public float maxBodyLiftedSpeedKph = 11.0f;
	public float topSpeedKph = 64.0f;

	[Header("Combined Braking")]
	public float combinedBrakeSpeedKph = 4.0f;
	/// <summary>
	/// Between serviceBrakeSpeedKph and combinedBrakeSpeedKph the retarder input fades from the
	/// service brake to the motors. At 3.6 kph, sbInterp = (3.6 - 3.2) / (4 - 3.2) = 0.5, so half
	/// the retarder goes to the motors and the service brake gets at least half.
	/// </summary>
	public float serviceBrakeSpeedKph = 3.2f;

	[Header("Service Brake")]
	public float maxFrontServiceBrakeTorque = 100000.0f;
	public float maxRearServiceBrakeTorque = 200000.0f;
	/// <summary>
	/// Below motionDetectSpeedKph, the service brake stays held this many seconds after release,
	/// then decays at serviceBrakeAutoDisengageRate per second.
	/// </summary>
	public float serviceBrakeAutoHoldTime = 2.0f;
	public float serviceBrakeAutoDisengageRate = 0.5f;

	[Header("Parking Brake")]
	public float maxFrontParkingBrakeTorque = 100000.0f;
	public float maxRearParkingBrakeTorque = 200000.0f;
	/// <summary>
	/// After an automatic parking brake release, it re-engages if the vehicle stays below
	/// motionDetectSpeedKph without enough service brake for this many seconds.
	/// </summary>
	public float autoResetParkingBrakeTime = 8.0f;
	public float motionDetectSpeedKph = 1.0f;
	/// <summary>
	/// Rolling against the selected direction faster than this engages the parking brake and
	/// latches anti-rollback.
	/// </summary>
	public float antiRollBackSpeedKph = 2.0f;
	/// <summary>
	/// A service brake state above this ratio counts as enough pressure to release the parking
	/// brake automatically.
	/// </summary>
	public float parkingBrakeReleasePressRatio = 0.2f;

	[Header("Load Brake")]
	public float loadBrakeEngagementRate = 1.0f;
	public float loadBrakeDisengagementRate = 1.5f;
	/// <summary>
	/// Fraction of the maximum rear service brake torque added by a fully engaged load brake.
	/// </summary>
	public float loadBrakeTorqueRatio = 0.8f;

	[Header("Auto Retarder (ARC)")]
	[FormerlySerializedAs("autoRetarderMinSpeedKph")]
	public float arcMinSpeedKph = 10.0f;
	/// <summary>
	/// arcMinSpeedKph and topSpeedKph bound the manual ARC speed set by the increase, decrease and
	/// set-current methods.
	/// </summary>
	[FormerlySerializedAs("autoRetarderMaxSpeedDiffKph")]
	public float arcMaxSpeedDiffKph = 5.0f;
	[FormerlySerializedAs("autoRetarderDeltaSpeedKph")]
	public float arcDeltaSpeedKph = 0.5f;
	[Range(0, 1)]
	public float arcFrontServiceBrakeRatio = 0.25f;
	public Vector3 autoRetarderPid = new Vector3(0.03f, 0.02f, 0.00f);

	[Header("Throttle Lock")]
	public float throttleLockMinSpeedKph = 5.0f;
	/// <summary>
	/// An engaged throttle lock drops when speed drifts this far from the speed at which it
	/// engaged.
	/// </summary>
	public float throttleLockMaxSpeedDiffKph = 5.0f;
	public Vector3 throttleLockPid = new Vector3(0.25f, 0.15f, 0.00f);

	[Header("Inputs")]
	public bool loadBrakeInput = false;
	/// <summary>
	/// Code resets throttleLockInput to false whenever the lock is not allowed, so it acts as a
	/// one-shot request.
	/// </summary>
	public bool throttleLockInput = false;
	public bool autoRetarderInput = false;
	[Space(5)]
	public bool bodyMoving = false;

	[Header("Debug")]
	public bool showTelemetry = false;
	public GUITextBox.Settings telemetryWidget = new GUITextBox.Settings();
	[HideInInspector]
	public Font defaultFont;

	// Public stuff

	public bool loadBrakeEnabled { get { return m_loadBrakeState > 0.01f; } }
	/// <summary>
	/// Brake states ramp continuously, so these flags treat anything above 0.01 as engaged.
	/// </summary>
	public bool parkingBrakeEnabled { get { return m_parkingBrakeState > 0.01f; } }
	public bool throttleLockEnabled { get { return m_throttleLockEnabled; } }
	public bool autoRetarderControlEnabled { get { return m_autoRetarder.enabled; } }
	public float autoRetarderSpeedKph { get { return m_autoRetarderSpeedKph; } }
	public bool antiRollBackEnabled { get { return m_antiRollBackEnabled; } }
	public float totalHydraulicBrakeRatio { get { return m_totalHydraulicBrakeRatio; } }

	/// <summary>
	/// Runs in the editor when values change.
	/// </summary>
	void OnValidate()
	{
		// Set the default font if the telemetry widget font has been left empty

		if (telemetryWidget.font == null)
			telemetryWidget.font = defaultFont;
	}


	/// <summary>
	/// Wheel slots 0 and 1 are the front wheels, 2 to 5 the rear wheels and 6 the hidden engine
	/// wheel. If a required collider is missing, the method logs an error and returns before
	/// building any blocks.
	/// </summary>
	protected override void OnInitialize ()
	{
		const int wheelCount = 7;
		SetNumberOfWheels(wheelCount);

		if (wheelFL == null || wheelFR == null || 
		    wheelRL0 == null || wheelRR0 == null || 
		    wheelRL1 == null || wheelRR1 == null) {
			Debug.LogError ("Missing Wheel Collider(s)");
			return;
		}

		ConfigureWheelData(wheelState[0], wheels[0], wheelFL, true);
		ConfigureWheelData(wheelState[1], wheels[1], wheelFR, true);
		ConfigureWheelData(wheelState[2], wheels[2], wheelRL0);
		ConfigureWheelData(wheelState[3], wheels[3], wheelRL1);
		ConfigureWheelData(wheelState[4], wheels[4], wheelRR1);
		// The rear slot order is RL0, RL1, RR1, RR0, so slots 2 and 3 are the left pair and slots
		// 4 and 5 the right pair, matching the differentials below.
		ConfigureWheelData(wheelState[5], wheels[5], wheelRR0);
		ConfigureWheelData(wheelState[6], wheels[6], dummyWheel);

		// Configure the dummy wheel here. We coudln't do it in
		// ConfigureWheelData because that's used for all wheels.

		dummyWheel.hidden = true;
		dummyWheel.enabled = false; // runtime disable for performance

		// Engine and Alternator

		m_engine = new Engine();
		// The engine's output is tied through this Brake block to the hidden wheel rather than to
		// the drivetrain.
		m_alternator = new Brake();

		m_engine.settings = engine;
		m_engine.clutchSettings.type = Engine.ClutchType.LockRatio;

		Block.Connect(wheels[6], m_alternator, m_engine);

		// AC Motors - Left and right

		m_motorL = new ElectricMotor();
		m_motorR = new ElectricMotor();

		m_motorL.settings = acMotors;
		m_motorR.settings = acMotors;

		// Their ratios are set in DoUpdateBlocks every step.
		m_reductionL = new Gear();
		m_reductionR = new Gear();

		// Rear wheels

		var diffL = new Differential();
		var diffR = new Differential();

		// Each stiff viscous differential with ratio 1 splits one motor's torque between the two
		// wheels of one side.
		diffL.settings.type = Differential.Type.Viscous;
		diffR.settings.type = Differential.Type.Viscous;
		diffL.settings.powerStiffness = diffR.settings.powerStiffness = 0.95f;
		diffL.settings.coastStiffness = diffR.settings.coastStiffness = 0.95f;
		diffL.settings.gearRatio = diffR.settings.gearRatio = 1.0f;

		Block.Connect(wheels[2], diffL, 0);
		Block.Connect(wheels[3], diffL, 1);
		Block.Connect(wheels[4], diffR, 0);
		Block.Connect(wheels[5], diffR, 1);
		Block.Connect(diffL, m_reductionL, m_motorL);
		Block.Connect(diffR, m_reductionR, m_motorR);

		// Steering

		m_steering = new Steering();
		m_steering.settings = steering;

		m_steering.AddWheel(wheelState[0], GetWheelLocalPosition(wheelState[0].wheelCol),
			Steering.SteeringMode.Steerable, 1.0f);
		m_steering.AddWheel(wheelState[1], GetWheelLocalPosition(wheelState[1].wheelCol),
			Steering.SteeringMode.Steerable, 1.0f);

		// Auto throttle PID controller

		m_autoThrottle.limitedOutput = true;
		// The auto throttle's output is bounded to 0..1 and it stays enabled for the whole run;
		// only its parameters and setpoint change each step.
		m_autoThrottle.minOutput = 0.0f;
		m_autoThrottle.maxOutput = 1.0f;
		m_autoThrottle.proportionalMode = PIDController.ProportionalMode.OnInput;
		m_autoThrottle.input = speed * 3.6f;
		m_autoThrottle.setpoint = 0.0f;
		m_autoThrottle.output = 0.0f;
		m_autoThrottle.Initialize();
		m_autoThrottle.enabled = true;

		// Auto retarder PID controller

		m_autoRetarder.limitedOutput = true;
		// The auto retarder starts disabled; ComputeDynamicRetarder switches it on and off every
		// step.
		m_autoRetarder.minOutput = 0.0f;
		m_autoRetarder.maxOutput = 1.0f;
		m_autoRetarder.proportionalMode = PIDController.ProportionalMode.OnError;
		m_autoRetarder.input = speed * 3.6f;
		m_autoRetarder.setpoint = 0.0f;
		m_autoRetarder.output = 0.0f;
		m_autoRetarder.Initialize();
		m_autoRetarder.enabled = false;

		// Setup internal state

		m_gearMode = 3;
		// Mode 3 starts the vehicle with gear 1 and zero throttle (see DoUpdateBlocks), and the
		// mode is also written into slot 6 of the input channel.
		m_prevGearMode = 3;
		data.Set(0, 6, m_gearMode);

		m_parkingBrakeEngaged = false;
		m_parkingBrakeState = 0.0f;

		m_throttleLockEnabled = false;
		m_autoRetarder.enabled = false;
		// The manual ARC target starts at top speed, which in practice leaves the manual retarder
		// unlimited until adjusted.
		m_autoRetarderSpeedKph = topSpeedKph;

		m_antiRollBackEnabled = false;

		// Motors

		m_originalAcPower = acMotors.maxPower;
		// maxPower is captured before UpdateRearAxle overwrites it each step. For example, if
		// maxPower were 1800 at 1800 operating rpm, the ratio would be 1 and the motors would get
		// 1600 at 1600 rpm.
		m_rpmToPowerRatio = acMotors.maxPower / engineOperationRpm;
		m_dynamicRegenEnabled = false;

		// Telemetry

        m_telemetry.settings = telemetryWidget;
        m_telemetry.title = "Diesel Electric Controller";
		m_telemetry.richText = true;
	}


	/// <summary>
	/// acMotors is a shared settings object changed at runtime, so its captured values are put back
	/// here.
	/// </summary>
	protected override void OnFinalize()
	{
		// Reset values that change during runtime

		acMotors.maxPower = m_originalAcPower;

		if (m_dynamicRegenEnabled) {
			acMotors.minPower = m_originalRegenPower;
			acMotors.minTorque = m_originalRegenTorque;
			acMotors.brakeGain = m_originalBrakeGain;
		}
	}


	void ConfigureWheelData(WheelState ws, Wheel wheel, VPWheelCollider wheelCol, bool steerable = false)
	{
		ws.wheelCol = wheelCol;
		ws.steerable = steerable;

		// All wheels share the same tireFriction instance, so editing it affects every wheel.
		wheel.tireFriction = tireFriction;
		wheel.ext.radius = wheelCol.radius;
		wheel.mass = wheelCol.mass;
	}


	/// <summary>
	/// motorMode is the resolved gear from -1 to 2, clamped to -1..1, so gears 1 and 2 both drive
	/// forward. steeringRatio is not read in this method.
	/// </summary>
	void UpdateRearAxle (
		float steeringRatio,
		int motorMode,
		float throttleInput,
		float retarderInput,
		float serviceBrakeInput,
		float arcServiceBrakeInput,
		bool loadBrake,
		bool parkingBrake)
	{
		motorMode = Mathf.Clamp(motorMode, -1, 1);

		m_motorL.gearInput = motorMode;
		m_motorR.gearInput = motorMode;

		// Motor power is capped in proportion to current engine rpm, so motors have no drive power
		// while the engine is stopped.
		acMotors.maxPower = m_engine.sensorRpm * m_rpmToPowerRatio;

		m_motorL.throttleInput = throttleInput;
		m_motorR.throttleInput = throttleInput;

		// Combined braking

		float speedKph = MathUtility.FastAbs(speed * 3.6f);
		// sbInterp is 0 at or below serviceBrakeSpeedKph and 1 at or above combinedBrakeSpeedKph.
		float sbInterp = Mathf.InverseLerp(serviceBrakeSpeedKph, combinedBrakeSpeedKph, speedKph);

		// The retarder is scaled to 0..100 brake pressure, which the telemetry divides back by
		// 100.
		float hydRetarderInput = sbInterp * retarderInput * 100.0f;
		
		m_motorL.brakePressure = hydRetarderInput;
		m_motorR.brakePressure = hydRetarderInput;

		serviceBrakeInput = Mathf.Max(retarderInput * (1.0f - sbInterp), serviceBrakeInput);

		// At standstill the brake latches the highest pressed value, is held
		// serviceBrakeAutoHoldTime after release, then decays. Throttle caps it at 1 - throttle,
		// so full throttle releases it at once.
		if (speedKph < motionDetectSpeedKph) {

			if (serviceBrakeInput > 0.1f) {
				m_serviceBrakeState = Mathf.Max(serviceBrakeInput, m_serviceBrakeState);
				m_serviceBrakeHoldTime = Time.time;
			} else {
				if (Time.time > m_serviceBrakeHoldTime + serviceBrakeAutoHoldTime)
					m_serviceBrakeState = Mathf.MoveTowards(m_serviceBrakeState, 0.0f, serviceBrakeAutoDisengageRate * Time.deltaTime);

				m_serviceBrakeState = Mathf.Min(m_serviceBrakeState, 1.0f - throttleInput);
			}

		} else {
			m_serviceBrakeState = serviceBrakeInput;
		}

		// Load brake

		if (loadBrake)
			m_loadBrakeState = Mathf.MoveTowards(m_loadBrakeState, 1.0f, loadBrakeEngagementRate * Time.deltaTime);
		else
			m_loadBrakeState = Mathf.MoveTowards(m_loadBrakeState, 0.0f, loadBrakeDisengagementRate * Time.deltaTime);
		
		// Service brake (hydraulic)

		m_frontServiceBrakeTorque = Mathf.Clamp01(m_serviceBrakeState + arcServiceBrakeInput) * maxFrontServiceBrakeTorque;
		// The load brake ramps up at loadBrakeEngagementRate and down at
		// loadBrakeDisengagementRate, about 1 s and 0.67 s at the defaults. The ARC share adds to
		// the front and the load brake to the rear, each clamped so it never exceeds the maximum.
		m_rearServiceBrakeTorque = Mathf.Clamp01(m_serviceBrakeState + m_loadBrakeState * loadBrakeTorqueRatio) * maxRearServiceBrakeTorque;

		// Parking brake (pneumatic)

		if (parkingBrake)
			m_parkingBrakeState = Mathf.MoveTowards(m_parkingBrakeState, 1.0f, ParkingBrakeEngagementRate * Time.deltaTime);
		else
			m_parkingBrakeState = Mathf.MoveTowards(m_parkingBrakeState, 0.0f, ParkingBrakeEngagementRate * Time.deltaTime);

		// The parking brake ramps both ways at ParkingBrakeEngagementRate, taking 0.1 s from 0 to
		// 1.
		float frontParkingBrakeTorque = m_parkingBrakeState * maxFrontParkingBrakeTorque;
		float rearParkingBrakeTorque = m_parkingBrakeState * maxRearParkingBrakeTorque;

		// Total brake torque distribution

		float frontBrakeTorque = m_frontServiceBrakeTorque + frontParkingBrakeTorque;
		float rearBrakeTorque = m_rearServiceBrakeTorque + rearParkingBrakeTorque;

		// The front torque is split equally over two wheels and the rear torque over four.
		wheels[0].AddBrakeTorque(frontBrakeTorque * 0.5f);
		wheels[1].AddBrakeTorque(frontBrakeTorque * 0.5f);

		wheels[2].AddBrakeTorque(rearBrakeTorque * 0.25f);
		wheels[3].AddBrakeTorque(rearBrakeTorque * 0.25f);
		wheels[4].AddBrakeTorque(rearBrakeTorque * 0.25f);
		wheels[5].AddBrakeTorque(rearBrakeTorque * 0.25f);
	}


	/// <summary>
	/// Returns the throttle needed to reach a target rpm rather than the driver's throttle.
	/// brakePedalInput receives the retarder input from DoUpdateBlocks.
	/// </summary>
	float ComputeEngineThrottle (int gear, float throttleInput, float brakePedalInput, bool bodyMoving)
	{
		// Engine throttle depends on the ignition state and the target rpm that we might be adjusting with the axle brakes. 
		// It's not really the desired throttle but the value needed to fulfill the target

		bool brakePedalTouched = brakePedalInput > 0.05f;

		// Free revving in gear 0: driver throttle passes through and the target follows the sensor
		// rpm, so later ramps start from the current rpm.
		if (gear == 0 && !bodyMoving && !brakePedalTouched) {
			m_engineTargetRpm = m_engine.sensorRpm;
			return throttleInput;
		}

		// Checks run in priority order. Gear 0 with body motion and no brake matches none and
		// stays 0 until the body-motion floor below.
		float targetRpm = 0.0f;

		if (gear == 0 && brakePedalTouched)
			targetRpm = engineBrakeRpm;
		else if (gear > 0 && m_autoRetarder.enabled && Time.time - m_autoRetarderEnabledTime > engineRetarderModeTime)
			targetRpm = engineRetarderModeRpm;
		else if (gear < 0 || gear > 1)
			targetRpm = engineLowOperationRpm;
		else if (gear == 1)
			targetRpm = engineOperationRpm;

		if (bodyMoving)
			targetRpm = Mathf.Max(targetRpm, engineBodyMotionRpm);

		m_engineTargetRpm = Mathf.MoveTowards(m_engineTargetRpm, targetRpm, engineRpmChangeRate * Time.deltaTime);

		// This is a proportional controller. With a target of 1800 and a sensor rpm of 1780,
		// (1808.1 - 1780) * 0.02 = 0.56, and the throttle saturates about 50 rpm below the scaled
		// target.
		return Mathf.Clamp01((m_engineTargetRpm * 1.0045f - m_engine.sensorRpm) * 0.02f);
	}


	(float newRetarderInput, float additionalServiceBrakeInput)
		ComputeDynamicRetarder (int gear, float retarderInput, float throttleInput)
	{
		// Determine if the current state can be handled by the ARC and compute the max speed

		bool arcControlEnabled = false;
		// Body motion, slow gear and reverse force the ARC on with a fixed speed limit. The manual
		// ARC needs autoRetarderInput, no throttle and gear 0 or 1. Returns the possibly raised
		// retarder input and a front service brake share.
		float arcMaxSpeedKph = 0.0f;

		if (bodyMoving) {
			arcControlEnabled = true;
			arcMaxSpeedKph = maxBodyLiftedSpeedKph;
		} else if (gear > 1) {
			arcControlEnabled = true;
			arcMaxSpeedKph = maxSlowSpeedKph;
		} else if (gear < 0) {
			arcControlEnabled = true;
			arcMaxSpeedKph = maxReverseSpeedKph;
		}

		// The ARC adds this tolerance while the throttle lock subtracts it, leaving a 0.2 kph gap
		// between the two setpoints.
		if (arcControlEnabled)
			arcMaxSpeedKph += ForcedSpeedToleranceKph;

		// Now, enable ARC only if the conditions allow it or if it's manually enabled

		bool arcManualControlEnabled = autoRetarderInput && throttleInput < 0.05f && (gear == 0 || gear == 1);

		// Both flags are true only with the body moving in gear 0 or 1; then the lower of the two
		// limits applies.
		if (arcControlEnabled && arcManualControlEnabled)
			arcMaxSpeedKph = Mathf.Min(arcMaxSpeedKph, m_autoRetarderSpeedKph);

		// Settings

		float maxSpeedKph = arcControlEnabled ?
			arcMaxSpeedKph : m_autoRetarderSpeedKph;

		// Use the PID controller

		float speedKph = MathUtility.FastAbs(speed * 3.6f);

		// Input and setpoint are negated, so the output grows as speed rises past the limit.
		m_autoRetarder.SetParameters(autoRetarderPid.x, autoRetarderPid.y, autoRetarderPid.z);
		m_autoRetarder.input = -speedKph;
		m_autoRetarder.setpoint = -maxSpeedKph;

		// The controller only runs below the limit plus arcMaxSpeedDiffKph. With a 13.1 kph limit
		// and the default 5, it is off above 18.1 kph.
		if ((arcManualControlEnabled || arcControlEnabled) && speedKph < maxSpeedKph + arcMaxSpeedDiffKph) {

			// The timestamp is refreshed while the controller is just enabling, idle or overridden
			// by throttle, so engineRetarderModeTime counts only sustained retarding.
			if (!m_autoRetarder.enabled || m_autoRetarder.output < 0.0001f || throttleInput > 0.05f)
				m_autoRetarderEnabledTime = Time.time;

			m_autoRetarder.enabled = true;

		} else {
			m_autoRetarder.enabled = false;
		}

		m_autoRetarder.Compute();

		float arcRetarderInput = m_autoRetarder.output;
		float arcServiceBrakeInput = 0.0f;
		
		// The ARC can only increase the driver's retarder input, never reduce it.
		if (m_autoRetarder.enabled) {
			retarderInput = Mathf.Max(retarderInput, arcRetarderInput);
			arcServiceBrakeInput = arcRetarderInput * arcFrontServiceBrakeRatio;
		}

		VPTelemetry.customData +=
			string.Format("ARC:  {0,5} {1:F1}, {2:F1} -> {3,6:F3} ({4,5:F3})\n",
				m_autoRetarder.enabled, speedKph, m_autoRetarderSpeedKph,
				arcRetarderInput, retarderInput);

		// Return values

		return (retarderInput, arcServiceBrakeInput);
	}


	/// <summary>
	/// Caps throttle by speed in slow gear, reverse and body motion, and drives the throttle-lock
	/// cruise in forward gears.
	/// </summary>
	float ComputeElectricThrottle (int gear, float throttleInput, bool anyBrakePressed)
	{
		// Determine if the current state can be handled by the throttle lock and compute the max speed

		bool throttleLockControlEnabled = gear > 1 || gear < 0 || bodyMoving;
		// Gear 1 without body motion is not speed-capped unless the lock is engaged; then the
		// setpoint is top speed minus the tolerance.
		float throttleLockMaxSpeedKph = 0.0f;

		if (bodyMoving) {
			throttleLockMaxSpeedKph = maxBodyLiftedSpeedKph;
		} else if (gear > 1) {
			if (m_throttleLockEnabled)
				throttleLockMaxSpeedKph = Mathf.Min(topSpeedKph, maxSlowSpeedKph);
			else
				throttleLockMaxSpeedKph = maxSlowSpeedKph;
		} else if (gear < 0) {
			throttleLockMaxSpeedKph = maxReverseSpeedKph;
		} else {
			throttleLockMaxSpeedKph = topSpeedKph;
		}
		
		throttleLockMaxSpeedKph -= ForcedSpeedToleranceKph;

		// Use the PID controller

		float speedKph = speed * 3.6f;

		// The PID sees absolute speed, but the lock conditions below use signed speed, so
		// reversing never satisfies the minimum-speed test.
		m_autoThrottle.SetParameters(throttleLockPid.x, throttleLockPid.y, throttleLockPid.z);
		m_autoThrottle.input = MathUtility.FastAbs(speedKph);
		m_autoThrottle.setpoint = throttleLockMaxSpeedKph;

		// Enable the throttle lock if requirements are met

		bool throttleLockAllowed = (throttleLockInput || m_throttleLockEnabled)
			&& !anyBrakePressed && speedKph > throttleLockMinSpeedKph
			&& (m_throttleLockEnabled || throttleInput > 0.95f)
			&& (!m_throttleLockEnabled || MathUtility.FastAbs(speedKph - m_throttleLockSpeedKph) < throttleLockMaxSpeedDiffKph)
			&& (!m_throttleLockEnabled || m_throttleLockGear == gear)
			&& gear > 0;

		// Engaging needs a request, no brake, speed above throttleLockMinSpeedKph, nearly full
		// throttle and a forward gear. Once engaged, the lock holds while speed stays near the
		// engage speed and the gear is unchanged.
		if (throttleLockAllowed) {
			if (!m_throttleLockEnabled) {
				m_throttleLockGear = gear;
				m_throttleLockSpeedKph = speedKph;
			}
			m_throttleLockEnabled = true;
		} else {
			m_throttleLockEnabled = false;
			throttleLockInput = false; // Reset the input in case we turned off the lock automatically
		}

		m_autoThrottle.Compute();

		float throttleLockInputRP = m_autoThrottle.output;

		// An engaged lock replaces the driver throttle outright; otherwise the controller only
		// lowers it.
		if (m_throttleLockEnabled)
			throttleInput = throttleLockInputRP;
		else if (throttleLockControlEnabled)
			throttleInput = Mathf.Min(throttleInput, throttleLockInputRP);

		VPTelemetry.customData +=
			string.Format("TL:   {0,5} {1:F1}, {2:F1} -> {3,6:F3} ({4,5:F3})\n", 
				m_throttleLockEnabled, MathUtility.FastAbs(speedKph),
				throttleLockMaxSpeedKph, throttleLockInputRP, throttleInput);
		
		return throttleInput;
	}


	void ComputeLoadRatio ()
	{
		// Determine load factor and slowly interpolate to it

		float vehicleWeight =
			(wheelState[0].suspensionLoad +
			 wheelState[1].suspensionLoad +
			 wheelState[2].suspensionLoad +
			 wheelState[3].suspensionLoad +
			 wheelState[4].suspensionLoad +
			 wheelState[5].suspensionLoad) * 0.10196798f;
		
		float loadRatio = Mathf.InverseLerp(unloadedWeight, loadedWeight, vehicleWeight);
		// With deltaTime 0.02 and the default 0.2, each step closes 0.4% of the gap, which smooths
		// suspension-load noise.
		m_loadRatio = Mathf.Lerp(m_loadRatio, loadRatio, Time.deltaTime * loadChangeSensitivity);

		VPTelemetry.customData +=
			string.Format("Load: {0:F0} %\n", m_loadRatio * 100.0f);
	}


	/// <summary>
	/// At a load ratio of 0.5 and the default values, the result is minPower -3000, minTorque
	/// -15500 and brakeGain 170.
	/// </summary>
	void ComputeDynamicRegen ()
	{
		// Motor regen

		acMotors.minPower = Mathf.Lerp(unloadedRegenPower, loadedRegenPower, m_loadRatio);
		acMotors.minTorque = Mathf.Lerp(unloadedRegenTorque, loadedRegenTorque, m_loadRatio);
		acMotors.brakeGain = Mathf.Lerp(unloadedBrakeGain, loadedBrakeGain, m_loadRatio);
	}


	protected override void DoUpdateBlocks ()
	{
		// Cleared each step; the ARC, throttle-lock, load and brake-ratio steps append lines to
		// it.
		VPTelemetry.customData = "";

		// Read inputs from the data container. This block logic runs at the physics rate so
		// it's safe to read the data here directly.

		int[] inputs = data.Get (0);
		// The input channel stores integers, with analog values scaled by 10000.
		int ignition = inputs[9];
		float throttleInput = Mathf.Clamp01(inputs[1] / 10000.0f);
		float retarderInput = Mathf.Clamp01(inputs[2] / 10000.0f);
		float serviceBrakeInput = Mathf.Clamp01(inputs[4] / 10000.0f);
		float steeringRatio = Mathf.Clamp(inputs[0] / 10000.0f, -1.0f, 1.0f);

		// Modes map to gears as follows: 1 is gear 0 with the parking brake, 2 is -1, 3 is 0, 4 is
		// 1 and 5 is 2. Mode 3 is later forced to gear 1 with zero throttle.
		m_gearMode = Mathf.Clamp(inputs[6], 1, 5);

		// Check if the gear changed and restrict the less restrictive values. 
		// Otherwise we might have abrupt stop in slow speed

		if (m_gearMode != m_prevGearMode) {
			// speed is in m/s, so the default 3 kph limit is 0.83 m/s. A rejected change keeps the
			// previous mode, which DoUpdateData writes back into the input channel.
			if ((m_gearMode == 4 || m_gearMode == 5) && speed < -gearChangeMaxSpeedKph / 3.6f ||
				 m_gearMode == 2 && speed > gearChangeMaxSpeedKph / 3.6f)
				m_gearMode = m_prevGearMode;
			else
				m_prevGearMode = m_gearMode;
		}

		// The load brake only applies while the engine reports it is working.
		bool loadBrake = loadBrakeInput && m_engine.sensorWorking;
		
		int gear = m_gearMode == 1 ? 0 : Mathf.Clamp(m_gearMode - 3, -1, 2);
		float speedKph = speed * 3.6f;

		if (m_gearMode == 1) {
			m_parkingBrakeEngaged = true;
			m_antiRollBackEnabled = false;
		} else {
			// Anti-rollback stays latched until mode 1 is selected, and while latched it blocks
			// the automatic parking brake release.
			if ((gear > 0 && speedKph < -antiRollBackSpeedKph) ||
				(gear < 0 && speedKph > antiRollBackSpeedKph)) {
				m_parkingBrakeEngaged = true;
				m_antiRollBackEnabled = true;
			}
		}

		// Engine

		m_engine.ignitionInput = ignition;
		// The retarder input serves as the brake pedal for the engine target rpm.
		m_engine.throttleInput = ComputeEngineThrottle (gear, throttleInput, retarderInput, bodyMoving);
		
		// Log the load here to avoid frame fluctuations

		ComputeLoadRatio ();

		// Compute electric motor's properties that depend on the load

		if (dynamicRegen) {

			// Save the original power, in case it gets changed at some point by external code
			
			if (m_dynamicRegenEnabled == false) {
				// The pre-feature values are captured only on the step the feature switches on.
				m_originalRegenPower = acMotors.minPower;
				m_originalRegenTorque = acMotors.minTorque;
				m_originalBrakeGain = acMotors.brakeGain;
				m_dynamicRegenEnabled = true;
			}

			ComputeDynamicRegen ();

		} else {

			// Restore original values, if the feature has been disabled

			if (m_dynamicRegenEnabled) {
				acMotors.minPower = m_originalRegenPower;
				acMotors.minTorque = m_originalRegenTorque;
				acMotors.brakeGain = m_originalBrakeGain;
				m_dynamicRegenEnabled = false;
			}
		}

		// Compute a dynamic throttle lock

		bool anyBrakePressed = serviceBrakeInput >= 0.02f ||
							   retarderInput >= 0.02f ||
							   loadBrake;

		// Any brake at 2% or more, or an active load brake, blocks the throttle lock.
		throttleInput = ComputeElectricThrottle (gear, throttleInput, anyBrakePressed);

		// Override some inputs/settings for specific circumstances

		if (m_gearMode == 3 || !m_engine.sensorWorking) {
			// The motors stay in forward mode with zero throttle, so motor retarding through brake
			// pressure still works.
			gear = 1;
			throttleInput = 0.0f;
		}

		// A negative ignition value resets the manual ARC target to top speed.
		if (ignition < 0)
			m_autoRetarderSpeedKph = topSpeedKph;

		// Diesel retarder in body lifted mode because the engine torque is disconnected
		// Diesel retarder in slow mode when there's no throttle depending on the ARC

		float arcServiceBrakeInput;
		(retarderInput, arcServiceBrakeInput) = ComputeDynamicRetarder (gear, retarderInput, throttleInput);

		// Rear axle control and combined braking

		UpdateRearAxle (steeringRatio, gear, throttleInput, retarderInput, serviceBrakeInput,
			arcServiceBrakeInput, loadBrake, m_parkingBrakeEngaged);

		// Autoreset parking brake

		bool holdEnoughPressure = m_serviceBrakeState > parkingBrakeReleasePressRatio;
		
		// The parking brake releases only outside mode 1, with enough service brake pressure and
		// no anti-rollback latch; the release starts the re-engage timer.
		if (m_parkingBrakeEngaged && m_gearMode != 1 && holdEnoughPressure && !m_antiRollBackEnabled) {
			m_parkingBrakeEngaged = false;
			m_parkingBrakeTimer = true;
			m_parkingBrakeReleaseTime = Time.time;
		}

		if (m_parkingBrakeTimer) {

			if (holdEnoughPressure)
				m_parkingBrakeReleaseTime = Time.time;

			// Moving faster than motionDetectSpeedKph cancels the timer; otherwise holding the
			// service brake keeps restarting it.
			if (MathUtility.FastAbs(speedKph) > motionDetectSpeedKph) {
				m_parkingBrakeTimer = false;
			} else {
				if (Time.time > m_parkingBrakeReleaseTime + autoResetParkingBrakeTime) {
					m_parkingBrakeEngaged = true;
					m_parkingBrakeTimer = false;
				}
			}
		}

		// Get overall brake engagement to forward to dashboard there

		m_totalHydraulicBrakeRatio = Mathf.Clamp01((m_frontServiceBrakeTorque + m_rearServiceBrakeTorque) /
												   (maxFrontServiceBrakeTorque + maxRearServiceBrakeTorque));
		// The hydraulic ratio leaves the parking brake out. Front 50000 plus rear 100000 over
		// 300000 gives 0.5.
		VPTelemetry.customData += 
			string.Format("HBR:  {0:0.0000}", m_totalHydraulicBrakeRatio);

		// Steering

		m_steering.steerInput = steeringRatio;
		m_steering.DoUpdate();

		// Motors

		m_reductionL.ratio = motorReductionRatio;
		// The reduction ratio is refreshed every step.
		m_reductionR.ratio = motorReductionRatio;
	}


	/// <summary>
	/// The feedback channel stores integers, mostly values scaled by 1000 and the steering input by
	/// 10000.
	/// </summary>
	protected override void DoUpdateData ()
	{
		// Write out data except the Input channel, which is fed from the outside.
		// This block logic runs at the physics rate so it's safe to write the data here directly

		int[] output, input;

		// Feedback channel

		output = data.Get (1);
		output[0] = (int)(speed * 1000.0f);
		output[1] = (int)(m_engine.sensorRpm * 1000.0f);
		output[2] = m_engine.sensorStalled ? 1 : 0;
		output[3] = m_engine.sensorWorking ? 1 : 0;
		output[4] = m_engine.sensorStarting ? 1 : 0;
		output[5] = m_engine.sensorRpmLimiter ? 1 : 0;
		output[7] = (int)(m_engine.sensorFlywheelTorque * 1000.0f);
		output[8] = (int)(m_engine.sensorPower * 1000.0f);
		// A negative engine load is reported as -1 rather than scaled.
		output[6] = m_engine.sensorLoad < 0.0f ? -1 : (int)(m_engine.sensorLoad * 1000.0f);
		output[9] = (int)(m_engine.sensorFuelRate * 1000.0f);
		output[21] = (int)(m_engine.CalculateInstantFuelConsumption(speed) * 1000.0f);

		output[13] = m_gearMode;
		output[16] = (int)(0.5f * (m_motorR.sensorRpm + m_motorL.sensorRpm) * 1000.0f);
		output[22] = (int)(m_steering.steerInput * 10000.0f);

		// Solver data pass. Since this block logic runs at the physics rate, it's safe 
        // to access and modify the data here directly

		input = data.Get (0);
		// Rewriting slot 6 makes any gear change rejected in DoUpdateBlocks visible to whatever
		// feeds the input channel.
		input[6] = m_gearMode; // force the gear mode just in case the reverse gear activated to engage rolling torque

		// Rolling torque / gear

		float leftRollingTorque = m_motorL.sensorLoad < 0.0f ? m_motorL.sensorMechanicalTorque : 0.0f;
		float rightRollingTorque = m_motorR.sensorLoad < 0.0f ? m_motorR.sensorMechanicalTorque : 0.0f;
		// Motor torque counts as rolling torque only when the motor load is negative.
		float rollingTorque = leftRollingTorque + rightRollingTorque;

		// Slot 15 holds the per-motor average, and input slot 8 becomes 1 whenever any rolling
		// torque exists.
		output[15] = (int)(0.5f * rollingTorque * 1000.0f);
		input[8] = MathUtility.FastAbs(rollingTorque) > 0.0f ? 1 : 0;

		// Telemetry

		if (showTelemetry)
		{
            // The telemetry text is rebuilt only when shown, and OnGUI draws it.
            m_telemetryText.Clear();
            m_telemetryText.Append(string.Format("Alternator brake: {0,6:F0}\n",
				m_alternator.brakeRatio * m_alternator.maxTorque));

			m_telemetryText.Append("AC Motors (L/R)\n");
			m_telemetryText.Append(string.Format("    Gear:           {0,4}    {1,4}\n",
				m_motorL.gearInput, m_motorR.gearInput));
			m_telemetryText.Append(string.Format("    Drive:        {0,6:F3}  {1,6:F3}\n",
				m_motorL.throttleInput, m_motorR.throttleInput));
			m_telemetryText.Append(string.Format("    Retarder:     {0,6:F3}  {1,6:F3}\n",
				m_motorL.brakePressure / 100.0f, m_motorR.brakePressure / 100.0f));
			m_telemetryText.Append(string.Format("    Load:         {0,6:F3}  {1,6:F3}\n",
				m_motorL.sensorLoad, m_motorR.sensorLoad));
			m_telemetryText.Append(string.Format("    Rpm:            {0,4:F0}    {1,4:F0}\n",
				m_motorL.sensorRpm, m_motorR.sensorRpm));
			m_telemetryText.Append(string.Format("    Torque:       {0,6:F0}  {1,6:F0}\n",
				m_motorL.sensorMechanicalTorque, m_motorR.sensorMechanicalTorque));
			m_telemetryText.Append(string.Format("    Power (kW):   {0,6:F0}  {1,6:F0}\n",
				m_motorL.sensorElectricalPower / 1000.0f, m_motorR.sensorElectricalPower / 1000.0f));

            m_telemetry.text = m_telemetryText.ToString();
        }
	}


	void OnGUI ()
	{
		if (!showTelemetry)
			return;

		m_telemetry.OnGUI();
	}


	public void IncreaseAutoRetarderSpeed ()
	{
		// Steps and clamps, so at 63.8 with a 0.5 step the result 64.3 becomes 64.
		m_autoRetarderSpeedKph += arcDeltaSpeedKph;
		m_autoRetarderSpeedKph = Mathf.Clamp(m_autoRetarderSpeedKph, arcMinSpeedKph, topSpeedKph);
	}


	public void DecreaseAutoRetarderSpeed ()
	{
		m_autoRetarderSpeedKph -= arcDeltaSpeedKph;
		m_autoRetarderSpeedKph = Mathf.Clamp(m_autoRetarderSpeedKph, arcMinSpeedKph, topSpeedKph);
	}


	public void SetCurrentAutoRetarderSpeed ()
	{
		// Round to the nearest multiple of the speed step

		float step = Mathf.Abs(arcDeltaSpeedKph);
		// At 12.3 kph with a 0.5 step, 24.6 rounds to 25, giving 12.5. Reverse speed is negative
		// and clamps up to arcMinSpeedKph.
		m_autoRetarderSpeedKph = Mathf.Round(speed * 3.6f / step) * step;
		m_autoRetarderSpeedKph = Mathf.Clamp(m_autoRetarderSpeedKph, arcMinSpeedKph, topSpeedKph);
	}


	// Interface functions

	public override int GetWheelIndex (int axle, WheelPos position = WheelPos.Default)
	{
		// Axles
		// Front: Steering - 0;1            (0 left,  1 right)
		// Rear:  2;3;4;5                   (2 left0, 3 left1, 4 right1, 5 right0)

		if (axle == 0) {
			// Axle 0 clamps the position's integer value to slot 0 or 1. Axle 1 clamps it to 0..3
			// and offsets it by 2. Any other axle returns -1, and the hidden wheel is never
			// reachable here.
			int wheel = (int)position;
			if (wheel < 0)
				wheel = 0;
			else if (wheel >= 2)
				wheel = 1;

			return wheel;
		} else if (axle == 1) {
			int wheel = (int)position;
			if (wheel < 0)
				wheel = 0;
			else if (wheel >= 4)
				wheel = 3;

			return wheel + 2;
		} else
			return -1;
	}


	public override int GetAxleCount ()
	{
		return 2;
	}


	public override int GetWheelsInAxle (int axle)
	{
		switch (axle) {
			case 0: return 2; 
			case 1: return 4;
			default: return 0;
		}
	}


	public override object GetInternalObject(System.Type type)
	{
		// Any other type, including the motors, returns null.
		if (type == typeof(Engine))
			return m_engine;

		if (type == typeof(Engine.Settings))
			return engine;

		if (type == typeof(Steering.Settings))
			return steering;

		return null;
	}


	// Private stuff

	private const float ParkingBrakeEngagementRate = 10.0f;
	/// <summary>
	/// ForcedSpeedToleranceKph is added to ARC limits and subtracted from throttle-lock limits.
	/// </summary>
	private const float ForcedSpeedToleranceKph = 0.1f;

	// Internal state

	private Engine m_engine;
	private Brake m_alternator;
	private ElectricMotor m_motorL;
	private ElectricMotor m_motorR;
	private Gear m_reductionL;
	private Gear m_reductionR;

	/// <summary>
	/// m_gearMode is always in 1..5; m_prevGearMode is the last accepted mode.
	/// </summary>
	private int m_gearMode;
	private int m_prevGearMode;

	/// <summary>
	/// The engaged flag is the request; m_parkingBrakeState is the ramped 0..1 value that
	/// UpdateRearAxle turns into torque.
	/// </summary>
	private bool m_parkingBrakeEngaged;
	private bool m_parkingBrakeTimer;
	private float m_parkingBrakeReleaseTime;
	
	private float m_parkingBrakeState;
	private float m_serviceBrakeState;
	private float m_serviceBrakeHoldTime;
	private float m_loadBrakeState;

	private float m_frontServiceBrakeTorque;
	private float m_rearServiceBrakeTorque;
	private float m_totalHydraulicBrakeRatio;

	/// <summary>
	/// The gear and speed are recorded when the lock engages and used to decide when it drops.
	/// </summary>
	private bool m_throttleLockEnabled;
	private int m_throttleLockGear;
	private float m_throttleLockSpeedKph;

	/// <summary>
	/// m_autoRetarderSpeedKph is the manual ARC limit; m_autoRetarderEnabledTime is when continuous
	/// ARC activity began.
	/// </summary>
	private float m_autoRetarderSpeedKph;
	private float m_autoRetarderEnabledTime;

	private float m_engineTargetRpm;
	private float m_loadRatio;

	private PIDController m_autoThrottle = new PIDController();
	private PIDController m_autoRetarder = new PIDController();
	private bool m_antiRollBackEnabled;

	/// <summary>
	/// Values captured so runtime changes to acMotors can be undone.
	/// </summary>
	private float m_originalAcPower;
	private float m_rpmToPowerRatio;
	private bool m_dynamicRegenEnabled;
	private float m_originalRegenPower;
	private float m_originalRegenTorque;
	private float m_originalBrakeGain;

	private Steering m_steering;

	private GUITextBox m_telemetry = new GUITextBox();
    private StringBuilder m_telemetryText = new StringBuilder();
}


} // namespace VehiclePhysics.Specialized
