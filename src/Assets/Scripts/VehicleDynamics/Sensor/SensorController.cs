/*
 * Turns a vehicle's rigidbody, engine, gearbox and input data into gauge readings: speed,
 * odometer, normalized rpm, oil pressure, simulated temperatures, exhaust fluid level and body
 * acceleration. SetVehicle must be called first, and until then readings fall back to zero or to
 * starting values. Each physics step, FixedUpdate advances time and distance, then acceleration,
 * then temperatures and the fluid level. The properties either read that state or compute from
 * live vehicle data on demand, and the engine and gearbox are looked up lazily.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    public class SensorController : MonoBehaviour, ISensorController, IVehicleReliant
    {
        [Header("Odometer")]
        [SerializeField] private float initialOdometerInKm;

        [Header("Temperatures (°C)")]
        [SerializeField] private float ambientTemperature = 20f;
        [SerializeField] private float engineWorkingTemperature = 90f;
        [SerializeField] private float minEngineTemperature = 20f;
        [SerializeField] private float maxEngineTemperature = 130f;
        [SerializeField] private float hydraulicOilWorkingTemperature = 60f;
        [SerializeField] private float minHydraulicOilTemperature = 20f;
        [SerializeField] private float maxHydraulicOilTemperature = 110f;
        [SerializeField] private float transmissionOilWorkingTemperature = 80f;
        [SerializeField] private float minTransmissionOilTemperature = 20f;
        [SerializeField] private float maxTransmissionOilTemperature = 130f;
        [Tooltip("Degrees above the working temperature at full engine load")]
        [SerializeField] private float fullLoadTemperatureRise = 15f;
        [Tooltip("Seconds in which a temperature covers most (63%) of the way to its target while the engine runs")]
        [SerializeField] private float warmingTime = 300f;
        [Tooltip("Seconds in which a temperature covers most (63%) of the way to the ambient one with the engine stopped")]
        [SerializeField] private float coolingTime = 900f;

        [Header("Pressures (bar)")]
        [SerializeField] private float idleOilPressure = 1.5f;
        [SerializeField] private float maxOilPressure = 5f;
        [SerializeField] private float maxBrakePressure = 8f;

        [Header("Exhaust fluid")]
        [SerializeField] private float defTankInLiters = 20f;
        [SerializeField] private float defLevel = 1f;
        [Tooltip("Grams of exhaust fluid for each gram of fuel burnt")]
        [SerializeField] private float defToFuelRatio = 0.05f;

        [Header("Driving states")]
        [SerializeField] private float stoppedSpeedInKmPerHour = 0.5f;
        [SerializeField] private float pedalThreshold = 0.05f;
        [Tooltip("How fast the platform acceleration follows the body's (1/s)")]
        [SerializeField] private float platformResponse = 10f;

        private const float DefDensityInGramsPerLiter = 1090f;
        private const int GearboxGearData = 12;

        private Vehicle vehicle;
        private IEngine engine;
        private IGearbox gearbox;

        private float engineTemperature;
        private float oilTemperature;
        private float hydraulicOilTemperature;
        private float transmissionOilTemperature;
        private float distanceInMeters;
        private float timeInSeconds;

        private bool hasLastMotion;
        private Vector3 lastPosition;
        private Vector3 lastVelocity;
        private Vector3 localAcceleration;
        private Vector3 platformAcceleration;

        /// <summary>
        /// Clears the cached engine and gearbox so they are looked up again on the new vehicle,
        /// restarts every temperature at ambient and zeroes the trip counters; the initial odometer
        /// and the fluid level are kept.
        /// </summary>
        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle;
            engine = null;
            gearbox = null;
            engineTemperature = oilTemperature = hydraulicOilTemperature = transmissionOilTemperature = ambientTemperature;
            distanceInMeters = 0f;
            timeInSeconds = 0f;
            // Makes the next acceleration step only record the body position, so the previous
            // vehicle's position is never differenced.
            hasLastMotion = false;
        }

        #region ISensorController
        public float SpeedInKmPerHour
        {
            get
            {
                var rigidbody = vehicle != null ? vehicle.VehicleRigidbody : null;
                return rigidbody != null ? rigidbody.SpeedInKilometersPerHour() : 0f;
            }
        }

        public float SpeedNormalized
        {
            get
            {
                float maxSpeed = vehicle != null ? vehicle.MaxSpeedInKilometersPerHour() : 0f;
                // Fraction of top speed clamped to 0..1: 45 km/h on a 90 km/h vehicle gives 0.5,
                // and a zero top speed gives 0 instead of dividing by zero.
                return maxSpeed > 0f ? Mathf.Clamp01(SpeedInKmPerHour / maxSpeed) : 0f;
            }
        }

        /// <summary>
        /// Average over the whole trip since SetVehicle: 1000 m in 100 s is 10 m/s, which times 3.6
        /// gives 36 km/h.
        /// </summary>
        public float MeanSpeedInKmPerHour => timeInSeconds > 0f ? distanceInMeters / timeInSeconds * 3.6f : 0f;

        public float DistanceTraveledInMeters => distanceInMeters;

        public float DistanceTraveledInKilometers => distanceInMeters / 1000f;

        public float DistanceRecorder => initialOdometerInKm + DistanceTraveledInKilometers;

        public float TimeInSeconds => timeInSeconds;

        public float TimeInMinutes => timeInSeconds / 60f;

        public float RpmNormalized
        {
            get
            {
                var e = Engine;
                return e != null && e.MaxRpm > 0f ? Mathf.Clamp01(e.Rpm() / e.MaxRpm) : 0f;
            }
        }

        public float EngineTemperature => engineTemperature;

        /// <summary>
        /// InverseLerp clamps to 0..1; with the defaults, 90 °C gives (90 - 20) / (130 - 20), about
        /// 0.64.
        /// </summary>
        public float EngineTemperatureNorm => Mathf.InverseLerp(minEngineTemperature, maxEngineTemperature, engineTemperature);

        public float OilTemperature => oilTemperature;

        public float OilPressure
        {
            get
            {
                var e = Engine;
                if (e == null || !e.IsWorking())
                    return 0f;
                // Pressure follows rpm linearly from idle to maximum: with the defaults, rpm
                // halfway up gives 1.5 + 0.5 × 3.5 = 3.25 bar. An engine whose max rpm is not
                // above idle stays at idle pressure, and a stopped engine reads 0.
                float rpm = e.MaxRpm > e.IdleRpm ? Mathf.InverseLerp(e.IdleRpm, e.MaxRpm, e.Rpm()) : 0f;
                return Mathf.Lerp(idleOilPressure, maxOilPressure, rpm);
            }
        }

        public float HydraulicOilTemperature => hydraulicOilTemperature;

        public float HydraulicOilTemperatureNorm => Mathf.InverseLerp(minHydraulicOilTemperature, maxHydraulicOilTemperature, hydraulicOilTemperature);

        public float TransmissionOilTemperatureNorm => Mathf.InverseLerp(minTransmissionOilTemperature, maxTransmissionOilTemperature, transmissionOilTemperature);

        public float DefLiquidLevelNorm => defLevel;

        /// <summary>
        /// Half pedal gives 4 bar with the default maximum of 8.
        /// </summary>
        public float BrakePressure => BrakeInput * maxBrakePressure;

        public bool EngineIdling => IsEngineWorking && IsStopped && ThrottleInput < pedalThreshold;

        /// <summary>
        /// True only with the engine running, the vehicle moving, the throttle below the pedal
        /// threshold and a gear other than 0.
        /// </summary>
        public bool EngineInertia => IsEngineWorking && !IsStopped && ThrottleInput < pedalThreshold && Gear != 0;

        public bool BrakeInMovement => !IsStopped && BrakeInput >= pedalThreshold;

        public Vector3 RotationRaw
        {
            get
            {
                if (Body == null)
                    return Vector3.zero;
                Vector3 euler = Body.eulerAngles;
                // DeltaAngle maps Unity's 0..360 Euler angles into -180..180, so a pitch of 350°
                // reads -10°.
                return new Vector3(Mathf.DeltaAngle(0f, euler.x), Mathf.DeltaAngle(0f, euler.y), Mathf.DeltaAngle(0f, euler.z));
            }
        }

        public Vector3 LocalAccelerationNormalized => localAcceleration;

        public Vector3 LocalAccelerationForPlatform => platformAcceleration;
        #endregion

        /// <summary>
        /// Caches an engine once one is found; while the lookup returns null, it is retried on
        /// every access.
        /// </summary>
        private IEngine Engine => engine ?? (engine = vehicle != null ? vehicle.GetInteriorComponent<IEngine>() : null);

        private VehicleBase VehicleBase => vehicle != null ? vehicle.VehicleBase : null;

        private Transform Body => VehicleBase != null ? VehicleBase.transform : vehicle != null ? vehicle.transform : null;

        private bool IsEngineWorking => Engine != null && Engine.IsWorking();

        private bool IsStopped => SpeedInKmPerHour < stoppedSpeedInKmPerHour;

        private float ThrottleInput => InputRatio(InputData.Throttle);

        private float BrakeInput => InputRatio(InputData.Brake);

        private int Gear
        {
            get
            {
                if (gearbox == null && vehicle != null)
                    gearbox = vehicle.GetInteriorComponent<IGearbox>();
                if (gearbox != null)
                    return gearbox.Gear();
                // Without a gearbox component, the gear is read from the vehicle base's Vehicle
                // channel at index GearboxGearData, or 0 when there is no vehicle base.
                return VehicleBase != null ? VehicleBase.data.Get(Channel.Vehicle, GearboxGearData) : 0;
            }
        }

        private float InputRatio(int inputData)
        {
            // Reads the given input from the vehicle base's Input channel, converts it with
            // ODBII2Float and the 10000 factor, and clamps the result to 0..1.
            return VehicleBase != null ? Mathf.Clamp01(Utils.ODBII2Float(VehicleBase.data.Get(Channel.Input, inputData), 10000f)) : 0f;
        }

        private void FixedUpdate()
        {
            if (vehicle == null || !vehicle.IsReady())
                return;

            float dt = Time.fixedDeltaTime;
            if (dt <= 0f)
                return;

            timeInSeconds += dt;
            // Integrates speed in m/s over the step: 72 km/h is 20 m/s, which adds 0.4 m over a
            // 0.02 s step.
            distanceInMeters += SpeedInKmPerHour / 3.6f * dt;
            UpdateAcceleration(dt);
            UpdateTemperatures(dt);
            UpdateDefLevel(dt);
        }

        private void UpdateAcceleration(float dt)
        {
            Transform body = Body;
            if (body == null)
                return;

            Vector3 position = body.position;
            // Differencing needs a previous sample, so the first step only seeds the position with
            // zero velocity.
            if (!hasLastMotion)
            {
                lastPosition = position;
                lastVelocity = Vector3.zero;
                hasLastMotion = true;
                return;
            }

            Vector3 velocity = (position - lastPosition) / dt;
            Vector3 acceleration = (velocity - lastVelocity) / dt;
            lastPosition = position;
            lastVelocity = velocity;

            // Dividing by gravity's magnitude puts the acceleration in g; 9.81 is used when
            // gravity does not point down.
            float g = -Physics.gravity.y > 0f ? -Physics.gravity.y : 9.81f;
            localAcceleration = body.InverseTransformDirection(acceleration) / g;

            Vector3 clamped = new Vector3(Mathf.Clamp(localAcceleration.x, -1f, 1f), Mathf.Clamp(localAcceleration.y, -1f, 1f), Mathf.Clamp(localAcceleration.z, -1f, 1f));
            // Clamped to ±1 g per axis, then low-pass filtered: with response 10 and a 0.02 s
            // step, each step covers 20% of the gap.
            platformAcceleration = Vector3.Lerp(platformAcceleration, clamped, Mathf.Clamp01(platformResponse * dt));
        }

        private void UpdateTemperatures(float dt)
        {
            bool working = IsEngineWorking;
            // Load from 0 to 1 raises every running target by up to fullLoadTemperatureRise, which
            // is 15 degrees by default.
            float load = working ? Mathf.Clamp01(Engine.EngineLoad()) : 0f;
            float rise = load * fullLoadTemperatureRise;

            engineTemperature = Approach(engineTemperature, working ? engineWorkingTemperature + rise : ambientTemperature, working, dt);
            // Oil targets the current engine temperature plus the rise, so it lags behind the
            // engine while that warms.
            oilTemperature = Approach(oilTemperature, working ? engineTemperature + rise : ambientTemperature, working, dt);
            hydraulicOilTemperature = Approach(hydraulicOilTemperature, working ? hydraulicOilWorkingTemperature + rise : ambientTemperature, working, dt);
            bool driving = working && !IsStopped;
            // Transmission oil aims at its working temperature plus rise only while driving. When
            // running but stopped, it aims at the midpoint of ambient and working, 50 °C with the
            // defaults, and at ambient with the engine off.
            transmissionOilTemperature = Approach(transmissionOilTemperature, driving ? transmissionOilWorkingTemperature + rise : working ? Mathf.Lerp(ambientTemperature, transmissionOilWorkingTemperature, 0.5f) : ambientTemperature, working, dt);
        }

        private float Approach(float value, float target, bool warming, float dt)
        {
            // Warming time applies only while the engine runs and the target is above the value;
            // every other case, including a running engine whose target dropped, uses the cooling
            // time.
            float time = warming && target > value ? warmingTime : coolingTime;
            // Exponential approach covering 63% of the gap per time constant: from 20 °C towards
            // 90 °C with 300 s, a 0.02 s step adds about 70 × 0.0000667 ≈ 0.0047 °C. A
            // non-positive time jumps straight to the target.
            return time > 0f ? value + (target - value) * (1f - Mathf.Exp(-dt / time)) : target;
        }

        private void UpdateDefLevel(float dt)
        {
            // A stopped engine consumes nothing, and a non-positive tank size skips the step
            // rather than being divided by.
            if (!IsEngineWorking || defTankInLiters <= 0f)
                return;
            float fuelInGramsPerSecond = Mathf.Max(0f, Engine.GetEngineFuelRate());
            // Litres used are fuel g/s × ratio ÷ density × dt: 10 g/s of fuel gives 0.5 g/s of
            // fluid, about 0.00046 L/s, so an hour uses about 1.65 L, roughly 8% of a 20 L tank.
            float defInLiters = fuelInGramsPerSecond * defToFuelRatio / DefDensityInGramsPerLiter * dt;
            defLevel = Mathf.Clamp01(defLevel - defInLiters / defTankInLiters);
        }
    }
}
