using System;
using UnityEngine;
using EdyCommonTools;



namespace VehiclePhysics.Specialized
{
/// <summary>
/// Takes over brake handling through inhibitBrakeInputs and rewrites the retarder, the gearbox
/// shift points and the engine friction. The saved values are restored in OnDisableVehicle.
/// </summary>
public class DumperExtendedControl : VehicleBehaviour
{
	//
	// Example of a system of brakes to add more control to a dump truck,
	// including ARC (Auto Retarder Control), engine brake, engine protection
	// and throttle lock.
	//

	[Header("Inputs")]
	public bool throttleLock = false;
	public bool autoRetarderControl = false;
	public bool engineBrakeEnabled = false;
	public bool frontBrakesEnabled = false;

	[Space(5)]
	[Range(0.0f, 1.0f)]
	public float retarderBrakeInput = 0.0f;

	[Header("Settings")]
	[Range(0.0f, 1.0f)]
	public float retarderBrakeRatio = 0.82f;
	[Range(0.1f, 5.0f)]
	public float retarderBrakeRate = 0.5f;
	public float gearShiftOffsetOnRetarder = 250.0f;
	public float maxEngineBrakeTorque = 300.0f;

	public float engineProtectionRpmMax = 2500.0f;
	public float engineProtectionRpmMin = 2200.0f;
	public float engineProtectionGearUpRpm = 2750.0f;

	[Space(5)]
	[Range(0.0f, 1.0f)]
	public float standardBrakeBias = 0.8f;
	[Range(0.0f, 1.0f)]
	public float rearOnlyBrakeBias = 0.68f;

	[Space(5)]
	public float arcRpm = 2050.0f;
	[Range(0.0f, 1.0f)]
	public float arcMaxBrakeRatio = 0.6f;
	public Vector3 arcPID = new Vector3(0.002f, 0.002f, 0.0f);

	[Space(5)]
	public Vector3 autoThrottlePID = new Vector3(0.02f, 0.02f, 0.0f);

	[Header("Debug")]
	public bool showDebugTelemetry = true;


	// Data Bus indices

	private const int InputThrottle = 1;
	private const int InputBrake = 2;
	private const int InputHandbrake = 3;
	private const int InputShiftUp = 7;
	private const int InputRetarder = 8;

	private const int VehicleRpm = 1;
	private const int VehicleClutch = 3;
	private const int VehicleLastGear = 12;
	private const int VehicleGear = 13;


	private Retarder.Settings m_prevRetarder = new Retarder.Settings();

	private VPVehicleController m_vehicleController = null;
	private Gearbox m_gearbox = null;

	private PIDController m_autoRetarder = new PIDController();
	private PIDController m_autoThrottle = new PIDController();

	private float m_retarderInput = 0.0f;
	private float m_throttlePos = 0.0f;
	private int m_lockedGearMode = 0;
	private float m_rearBrakeRatio = 0.0f;
	private bool m_engineProtectionActive = false;
	private float m_autoGearUpTime = 0.0f;
	private const float AutoGearUpTimeout = 2.0f;

	private float m_gearUpRpm;
	private float m_gearDownRpm;
	private float m_engineFriction;

	public bool autoRetarderControlEnabled { get { return m_autoRetarder.enabled; } }
	public bool throttleLockEnabled { get { return m_autoThrottle.enabled; } }
	public float effectiveRearBrakes { get { return m_rearBrakeRatio; } }
	public bool engineProtectionActive { get { return m_engineProtectionActive; } }
	public bool engineBrakeActive { get { return m_autoRetarder.enabled && engineBrakeEnabled; } }


	// Execute after the input updates of other components

	public override int GetUpdateOrder() { return 100; }


	public override void OnEnableVehicle()
	{
		m_vehicleController = vehicle as VPVehicleController;
		if (m_vehicleController == null)
		{
			Debug.LogError("DumperExtendedBrakesControl requires VPVehicleController. Component disabled.");
			enabled = false;
			return;
		}

		m_gearbox = vehicle.GetInternalObject(typeof(Gearbox)) as Gearbox;

		// Replace the retarder settings, keeping the original ones and the gearbox and engine values
		ObjectUtility.CopyObjectOverwrite(m_vehicleController.retarder, ref m_prevRetarder);
		// Ten levels match the 0..10 integer written to InputRetarder below.
		m_vehicleController.retarder.levels = 10;
		m_vehicleController.retarder.curve = Retarder.Curve.Simple;
		m_vehicleController.retarder.maxTorque = 0;

		m_gearUpRpm = m_vehicleController.gearbox.automaticGearUpRevs;
		m_gearDownRpm = m_vehicleController.gearbox.automaticGearDownRevs;
		m_engineFriction = m_vehicleController.engine.frictionTorque;

		m_retarderInput = 0.0f;
		m_throttlePos = 0.0f;

		m_autoRetarder.limitedOutput = true;
		m_autoRetarder.minOutput = 0.0f;
		m_autoRetarder.maxOutput = 1.0f;
		m_autoRetarder.proportionalMode = PIDController.ProportionalMode.OnInput;
		m_autoRetarder.input = vehicle.data.Get(Channel.Vehicle, VehicleRpm);
		m_autoRetarder.setpoint = arcRpm;
		m_autoRetarder.output = 0.0f;
		m_autoRetarder.Initialize();

		m_autoThrottle.limitedOutput = true;
		m_autoThrottle.minOutput = 0.0f;
		m_autoThrottle.maxOutput = 1.0f;
		m_autoThrottle.proportionalMode = PIDController.ProportionalMode.OnError;
		m_autoThrottle.input = vehicle.data.Get(Channel.Vehicle, VehicleRpm);
		m_autoThrottle.setpoint = 0.0f;
		m_autoThrottle.output = 0.0f;
		m_autoThrottle.Initialize();
		// The lock stays off until a released throttle is detected. The ApplyThrottleLock
		// subscription that follows must be removed on disable, or each enable adds it again.
		m_autoThrottle.enabled = false;

		// Implementation of autoThrottle as a "Before" callback
		vehicle.onBeforeUpdateBlocks += ApplyThrottleLock;
	}


	public override void OnDisableVehicle()
	{
		vehicle.onBeforeUpdateBlocks -= ApplyThrottleLock;

		if (m_vehicleController != null)
			ObjectUtility.CopyObjectOverwrite(m_prevRetarder, ref m_vehicleController.retarder);

		m_vehicleController.gearbox.automaticGearUpRevs = m_gearUpRpm;
		m_vehicleController.gearbox.automaticGearDownRevs = m_gearDownRpm;
		m_vehicleController.engine.frictionTorque = m_engineFriction;

		m_autoRetarder.enabled = false;
		m_autoThrottle.enabled = false;
		m_rearBrakeRatio = 0.0f;
	}


	public override void UpdateVehicleInput()
	{
		int[] input = vehicle.data.Get(Channel.Input);
		int[] vehicleData = vehicle.data.Get(Channel.Vehicle);

		float throttleInput = input[InputThrottle] / 10000.0f;
		float brakeInput = input[InputBrake] / 10000.0f;
		float handbrakeInput = input[InputHandbrake] / 10000.0f;
		bool clutchEngaged = vehicleData[VehicleClutch] > 0;
		// The bus stores rpm times 1000, so 2200000 reads as 2200.
		float rpm = vehicleData[VehicleRpm] / 1000.0f;
		int gear = vehicleData[VehicleGear];
		int lastGear = vehicleData[VehicleLastGear];

		// Inhibit the brake inputs so we can manage them

		m_vehicleController.inhibitBrakeInputs = true;

		// Engine Protection has priority over all brakes

		if (rpm > engineProtectionRpmMax)
		{
			// Only the local copy is zeroed, and it steers the ARC and lock decisions below.
			// Protection latches above engineProtectionRpmMax and releases only below
			// engineProtectionRpmMin (2500 and 2200 by default), so it does not toggle around a
			// single value.
			throttleInput = 0;
			m_engineProtectionActive = true;
		}
		else if (rpm < engineProtectionRpmMin)
			m_engineProtectionActive = false;

		// Engine protection automatic gear up, with a timeout between shifts

		if (rpm > engineProtectionGearUpRpm && (Time.time - m_autoGearUpTime) > AutoGearUpTimeout)
		{
			// Shift-up requests are spaced at least AutoGearUpTimeout (2 s) apart. The stamp
			// starts at 0, so none fires in the first 2 s of game time.
			input[InputShiftUp] = 1;
			m_autoGearUpTime = Time.time;
		}

		// Auto Retarder Control (ARC)
		// Active when the throttle is released or when engine protection is active

		float arcBrakeRatio = 0.0f;

		// Computed on every update, whether or not its output is used below.
		m_autoRetarder.SetParameters(arcPID.x, arcPID.y, arcPID.z);
		m_autoRetarder.input = rpm;
		m_autoRetarder.setpoint = arcRpm;
		m_autoRetarder.Compute();

		if (gear > 3 /*Gearbox.Neutral*/)
		{
			// Parsed as (autoRetarderControl && throttle < 0.05) || protection, so protection
			// engages ARC even with the switch off.
			if (autoRetarderControl && throttleInput < 0.05f || m_engineProtectionActive)
			{
				m_autoRetarder.enabled = true;
				// An output of 0.25 gives a brake ratio of (1 - 0.25) * 0.6 = 0.45.
				arcBrakeRatio = (1.0f - m_autoRetarder.output) * arcMaxBrakeRatio;
			}
			else
			{
				m_autoRetarder.enabled = false;
				m_autoRetarder.output = 0.0f;
			}
		}
		else
		{
			m_autoRetarder.enabled = false;
			m_autoRetarder.output = 0.0f;
		}

		// Smooth out retarder input

		m_retarderInput = Mathf.MoveTowards(m_retarderInput, Mathf.Clamp01(retarderBrakeInput + arcBrakeRatio), retarderBrakeRate * Time.deltaTime);
		// MoveTowards at 0.5 per second needs 2 s to go from 0 to 1. The integer cast truncates,
		// so 0.47 becomes retarder level 4.
		input[InputRetarder] = (int)(m_retarderInput * 10.0f);

		// Update engine brake-friction variable

		if (engineBrakeEnabled && m_autoRetarder.enabled)
			m_vehicleController.engine.frictionTorque = m_engineFriction + maxEngineBrakeTorque * (1.0f - m_autoRetarder.output);
		else
			m_vehicleController.engine.frictionTorque = m_engineFriction;

		// Adjust gear shifting points to account for the extra load and facilitate working
		// with lower RPMs. Smooth out changes across the transition.

		float rpmRelax = gearShiftOffsetOnRetarder * m_retarderInput;
		// Shift points are rebuilt from the saved values on every update, so offsets never
		// accumulate. A retarder input of 0.4 raises both by 250 * 0.4 = 100 rpm.
		m_vehicleController.gearbox.automaticGearUpRevs = m_gearUpRpm + rpmRelax;
		m_vehicleController.gearbox.automaticGearDownRevs = m_gearDownRpm + rpmRelax;

		// rear brakes combine the retarder, manual and handbrake.
		// front brakes combine the handbrake and, when enabled, the manual brakes.

		m_rearBrakeRatio = Mathf.Clamp01(handbrakeInput + brakeInput + m_retarderInput * retarderBrakeRatio);
		// Handbrake 0.2, brake 0.5 and retarder 0.5 * 0.82 = 0.41 sum to 1.11, which clamps to 1.
		m_vehicleController.AddRearBrakeRatio(m_rearBrakeRatio);
		// Front brakes always get the handbrake. The manual brake is added only when
		// frontBrakesEnabled is set.
		m_vehicleController.AddFrontBrakeRatio(handbrakeInput);

		// Fade out most of the front brake intervention when unnecessary

		if (frontBrakesEnabled)
		{
			m_vehicleController.brakes.brakeBias = standardBrakeBias;
			m_vehicleController.AddFrontBrakeRatio(brakeInput);
		}
		else
		{
			m_vehicleController.brakes.brakeBias = rearOnlyBrakeBias;
		}

		// Throttle Lock

		m_autoThrottle.SetParameters(autoThrottlePID.x, autoThrottlePID.y, autoThrottlePID.z);
		m_autoThrottle.input = rpm;

		// Inhibit AutoShift when throttleLock is requested by forcing 'Bypass AutoShift'

		bool requestAutoThrottle = (throttleLock && clutchEngaged && gear > 3/*Gearbox.Neutral*/);
		// Auto shifting is bypassed only while the lock is requested but not yet engaged.
		m_gearbox.bypassAutoShift = (requestAutoThrottle && !m_autoThrottle.enabled);

		// Any brake, handbrake or retarder input of 0.05 or more cancels the lock.
		if (requestAutoThrottle && brakeInput < 0.05f && handbrakeInput < 0.05f && m_retarderInput < 0.05f)
		{
			// Track the throttle position and lock the rpm once it's released
			if (!m_autoThrottle.enabled)
			{
				// m_throttlePos holds the peak throttle above 0.2. The lock engages on the first
				// step the throttle falls below that peak, and the current rpm becomes the
				// setpoint.
				if (throttleInput >= m_throttlePos)
				{
					if (throttleInput > 0.2f)
						m_throttlePos = throttleInput;
				}
				else
				{
					m_autoThrottle.setpoint = rpm;
					m_autoThrottle.enabled = true;

					// Remember the gear mode at the moment of locking
					m_lockedGearMode = gear;
				}
			}

			// Once locked, pressing past 0.2 can raise the setpoint to the current rpm, but never
			// to arcRpm or above.
			if (m_autoThrottle.enabled)
			{
				// Raise the reference RPM when the throttle is pressed above 20%

				if (throttleInput >= 0.2f && rpm > m_autoThrottle.setpoint && rpm < arcRpm)
					m_autoThrottle.setpoint = rpm;

				// Cancel if the gear has shifted or there's a mode change

				int currentGear = gear - 4;
				// Clearing throttleLock and returning leaves the controller enabled for this step.
				// The next update takes the cancel branch and disables it.
				if (lastGear > currentGear || gear != m_lockedGearMode)
				{
					throttleLock = false;
					return;
				}
			}
		}
		else
		{
			// Cancel
			throttleLock = false;
			m_autoThrottle.enabled = false;
			m_throttlePos = 0.0f;
		}
	}


	public override void UpdateAfterFixedUpdate()
	{
		if (showDebugTelemetry)
		{
			VPTelemetry.customData = string.Format(
				"\nARC active:    {0,5}  {1:F3}" +
				"\nThrotle Lock:  {2,5}" +
				"\nEngine Brake:  {3,5}  {4:F0}" +
				"\nEngine Prot:   {5,5}" +
				"\nRear Brakes:   {6:F3}",
				autoRetarderControlEnabled, 1.0f - m_autoRetarder.output,
				throttleLockEnabled,
				engineBrakeActive, m_vehicleController.engine.frictionTorque,
				engineProtectionActive,
				effectiveRearBrakes
				);
		}
	}


	// Custom callback function

	private void ApplyThrottleLock()
	{
		// Raises the throttle input to the value computed by the throttle lock,
		// keeping the largest of both values.

		if (m_autoThrottle.enabled)
		{
			m_autoThrottle.Compute();

			int throttle = vehicle.data.Get(Channel.Input, InputThrottle);
			// Taking the maximum lets the driver exceed the lock: an output of 0.35 gives 3500,
			// and a driver throttle of 5000 wins.
			vehicle.data.Set(Channel.Input, InputThrottle, Mathf.Max((int)(m_autoThrottle.output * 10000.0f), throttle));
		}
	}
}

}
