/*
 * Per-frame engine and transmission model. Callers set Throttle, ClutchEngaged and the two
 * ignition flags. OnUpdate then advances cranking, engine rpm, torques and fluid temperatures by
 * Time.deltaTime. Rpm and temperatures approach their targets with a lag whose per-frame fraction
 * is capped at 1, so they never overshoot. The other members are derived readouts or fuel-state
 * setters.
 */
namespace VehicleDynamics.Input
{
	using System;
	using UnityEngine;

	[Serializable]
	public class PowerTrain
	{
		[Header("Engine")]
		public float IdleRPM = 750f;
		public float MaxRPM = 2600f;
		[Tooltip("Engine torque at full throttle, in N*m")]
		public float MaxTorque = 180f;
		[Tooltip("Time (s) the revolutions take to follow the throttle")]
		public float RpmResponseTime = 0.5f;
		[Tooltip("Time (s) the starter cranks before the engine runs")]
		public float StartTime = 0.5f;
		[Tooltip("Fuel burnt at full throttle and maximum revolutions, in l/h")]
		public float MaxFuelRate = 5f;

		[Header("Transmission")]
		[Tooltip("Ratio of each gear, engine to axle: the reverse gears (negative), neutral (0), then the forward gears")]
		public float[] GearRatios = { -20f, 0f, 20f };
		[Tooltip("Index of the gear in GearRatios, set by the gearbox")]
		public int gear = 1;
		[Tooltip("Torque (N*m at the axles) lost in the transmission while a gear is in")]
		public float InternalLossTorque = 300f;

		[Header("Temperatures (C)")]
		public float minEngineTemperature = 20f;
		public float maxEngineTemperature = 120f;
		public float minHydraulicOilTemperature = 20f;
		public float maxHydraulicOilTemperature = 90f;
		public float minTransmissionOilTemperature = 20f;
		public float maxTransmissionOilTemperature = 110f;
		[Tooltip("Time (s) the fluids take to warm up to their working temperature")]
		public float WarmUpTime = 600f;
		[Tooltip("Level of the exhaust fluid tank, 0 to 1")]
		public float defLiquidLvl = 1f;

		// A fluid works at this point between its minimum and maximum temperature
		const float WorkingPoint = 0.7f;

		/// <summary>
		/// These are kept out of Unity serialization, so they start at their field defaults.
		/// </summary>
		[NonSerialized] public float Throttle;
		[NonSerialized] public float ClutchEngaged;
		[NonSerialized] public bool IgnitionEnabled;
		[NonSerialized] public bool IgnitionCmd;
		[NonSerialized] public float OutputRpm;
		[NonSerialized] public float engineTemperature = 20f;
		[NonSerialized] public float hydraulicOilTemperature = 20f;
		[NonSerialized] public float transmissionOilTemperature = 20f;

		public bool PowerTrainEnabled { get; set; } = true;
		public bool IsRunning { get; private set; }
		public float EngineRpm { get; private set; }
		public float EngineTorque { get; private set; }
		public float OutputTorque { get; private set; }
		public float internalLossTorque { get; private set; }
		public float FuelRatio { get; private set; } = 1f;

		float cranking;
		bool fuelBlocked;

		public float GearRatio => GearRatios.Length == 0 ? 0f : GearRatios[Mathf.Clamp(gear, 0, GearRatios.Length - 1)];

		/// <summary>
		/// This is 1 only when the power train is enabled, the clutch is above half and the gear
		/// ratio is non-zero.
		/// </summary>
		public int isEngaged => PowerTrainEnabled && ClutchEngaged > 0.5f && GearRatio != 0f ? 1 : 0;

		public float normalizedVibration => IsRunning ? EngineRpm / MaxRPM : 0f;

		public float refrigerantTemperature => engineTemperature;

		public void OnUpdate()
		{
			float dt = Time.deltaTime;
			// Turning the ignition off or blocking fuel stops a running engine at once.
			if (IsRunning && (!IgnitionEnabled || fuelBlocked))
				IsRunning = false;
			if (!IsRunning && IgnitionEnabled && IgnitionCmd && !fuelBlocked)
			{
				// Cranking time builds up only while the command is held. Releasing the command,
				// or the engine running, resets it to 0, so with StartTime 0.5 the engine starts
				// after half a second of continuous cranking.
				cranking += dt;
				IsRunning = cranking >= StartTime;
			}
			else
			{
				cranking = 0f;
			}

			// Mathf.Lerp clamps the throttle, so with the defaults a throttle of 0.5 targets 1675
			// rpm. With dt 0.05 and a 0.5 s response time, rpm closes a tenth of the gap per
			// frame: 750 goes to 842.5.
			float targetRpm = IsRunning ? Mathf.Lerp(IdleRPM, MaxRPM, Throttle) : 0f;
			EngineRpm += (targetRpm - EngineRpm) * Mathf.Min(1f, RpmResponseTime > 0f ? dt / RpmResponseTime : 1f);
			EngineTorque = IsRunning ? MaxTorque * Mathf.Clamp01(Throttle) : 0f;

			float ratio = PowerTrainEnabled ? GearRatio : 0f;
			// Negative ratios reverse the torque. At half throttle, 90 N*m times ratio 20 with
			// full clutch gives 1800. Neutral gives 0 and no internal loss.
			OutputTorque = EngineTorque * Mathf.Clamp01(ClutchEngaged) * ratio;
			internalLossTorque = ratio != 0f ? InternalLossTorque : 0f;

			engineTemperature = Warm(engineTemperature, minEngineTemperature, maxEngineTemperature, dt);
			hydraulicOilTemperature = Warm(hydraulicOilTemperature, minHydraulicOilTemperature, maxHydraulicOilTemperature, dt);
			transmissionOilTemperature = Warm(transmissionOilTemperature, minTransmissionOilTemperature, maxTransmissionOilTemperature, dt);
		}

		// Toward its working temperature while the engine runs, toward its minimum when it stops
		float Warm(float temperature, float min, float max, float dt)
		{
			// With WorkingPoint 0.7, the engine targets 20 + 0.7 × 100 = 90 C.
			float target = IsRunning ? Mathf.Lerp(min, max, WorkingPoint) : min;
			return temperature + (target - temperature) * Mathf.Min(1f, WarmUpTime > 0f ? dt / WarmUpTime : 1f);
		}

		public float getFuelRate()
		{
			// At half throttle and 1675 rpm, this gives 5 × 0.5 × 1675 / 2600, about 1.61 l/h.
			return IsRunning ? MaxFuelRate * Mathf.Clamp01(Throttle) * EngineRpm / MaxRPM : 0f;
		}

		public void BlockFuelFlow(bool isBlocked)
		{
			fuelBlocked = isBlocked;
		}

		public void SetFuelRatio(float ratio)
		{
			// Stored as given with no clamping; OnUpdate does not read it.
			FuelRatio = ratio;
		}
	}
}
