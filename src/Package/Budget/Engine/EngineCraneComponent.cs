/*
 * Simulates a crane engine with no physics engine behind it. Update feeds the ignition
 * controller's Ignite status through a FilteredSignalEdge built from timeToIgnite. A high pulse
 * while fuel is allowed starts the engine, and an Off status stops it. RPM then follows from the
 * working state, the throttle and the mode: zero when stopped, a fixed rabbit value in rabbit
 * mode, or a throttle-scaled value between the turtle limits. Torque, load and power are reported
 * as zero, and stalling never occurs. InjectDependencies and Init must both run before Update.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class EngineCraneComponent : BaseVehicleComponent, ICraneEngineComponent
    {
        [SerializeField]
        private float idleRPM = 800f;
        [SerializeField]
        private float timeToIgnite = 1.5f;

        [Header("Turtle/Rabbit RPMS")]

        [SerializeField]
        private float minTurtleRPM = 1500f;
        [SerializeField]
        private float maxTurtleRPM = 2000f;
        [SerializeField]
        private float rabbitRPM = 2000f;

        private IIgnitionController _ignitionController;
        private Vehicle _vehicle;

        private bool fuelRatioBlocked;
        private bool isEngineWorking;

        private float fuelRatio;
        private FilteredSignalEdge ignitionSignalEdge;

        [SerializeField]
        private bool _rabbitMode;
        [SerializeField]
        private float currentRPMS;
        [SerializeField]
        private float _throttle;

        public override void Init()
        {
            ignitionSignalEdge = new FilteredSignalEdge(timeToIgnite, 0.1f);
            // Fuel starts fully allowed so the first ignition can start the engine.
            fuelRatio = 1f;
        }

        public override void InjectDependencies(IContainer container)
        {
            var vehicle = container.GetVehicleComponent<Vehicle>();
            _ignitionController = vehicle.GetInteriorComponent<IIgnitionController>();
        }

        public void BlockFuelFlow(bool isBlocked)
        {

        }

        public float GetEngineFuelRate()
        {
            return 1f;
        }

        public void SetFuelRatio(float ratio)
        {
            SetFuelRatio(ratio, fuelRatioBlocked);
        }

        private void SetFuelRatio(float ratio, bool isBlocked)
        {
            // The ratio is clamped into 0..1, so 1.4 becomes 1. The stop check below uses the raw
            // ratio, so only a value close to 0 stops a running engine, while a clamped 0 still
            // prevents the next start.
            fuelRatio = isBlocked ? 0f : Mathf.Clamp01(ratio);
            if (Mathf.Approximately(ratio, 0f))
            {
                isEngineWorking = false;
            }
        }

        public float Rpm()
        {
            return currentRPMS;
        }

        public float IdleRpm => idleRPM;
        /// <summary>
        /// In rabbit mode MinRpm and MaxRpm both equal rabbitRPM, describing a single fixed speed.
        /// </summary>
        public float MinRpm => RabbitMode ? rabbitRPM : minTurtleRPM;
        public float MaxRpm => RabbitMode ? rabbitRPM : maxTurtleRPM;
        public bool CanStall { get { return false; } set { } }

        public float Throttle => _throttle;
        public bool RabbitMode => _rabbitMode;

        public float Torque()
        {
            return 0f;
        }

        public float EngineLoad()
        {
            return 0f;
        }
        public float Power()
        {
            return 0f;
        }

        public bool IsStalled()
        {
            return false;
        }

        public bool IsWorking()
        {
            return isEngineWorking;
        }

        public void Reposition()
        {
            isEngineWorking = false;
        }

        public void Update()
        {
            // Ignition is evaluated before CalculateRPM, so a start or stop shows in the rpm on
            // the same call.
            ignitionSignalEdge.Update(_ignitionController.Status == IgnitionState.Ignite);
            // If the pulse arrives with no fuel, control falls through to the Off check, and
            // otherwise the engine state is left as it was.
            if (ignitionSignalEdge.HighPulse && fuelRatio > 0f)
            {
                isEngineWorking = true;
            }
            else if (_ignitionController.Status == IgnitionState.Off)
            {
                isEngineWorking = false;
            }
            CalculateRPM();
        }

        private void CalculateRPM()
        {
            if (!IsWorking())
            {
                currentRPMS = 0f;
                return;
            }
            if (!_rabbitMode)
            {
                // In turtle mode the throttle is scaled from the 0..1 range onto
                // minTurtleRPM..maxTurtleRPM.
                currentRPMS = MathUtils.Scale(_throttle, 0f, 1f, minTurtleRPM, maxTurtleRPM);
                return;
            }
            currentRPMS = rabbitRPM;
        }

        public void UpdateThrottle(float inputValue)
        {
            // While stopped the throttle is forced to 0, so a restart begins from the minimum.
            if (!IsWorking())
            {
                _throttle = 0;
                return;
            }
            _throttle = inputValue;
        }

        public void UpdateRabbitMode(bool isRabbit)
        {
            // Mode changes are ignored while stopped, so the last mode persists through a stop and
            // restart.
            if (!IsWorking())
            {
                return;
            }
            _rabbitMode = isRabbit;

        }
    }
}
