/*
 * Drives dashboard lamps from the battery and key switches. The ignition stays blocked while both
 * batteries are off. A timer counts from when the dashboard powers on and limits the lamp test and
 * the pre-heating lamp to their first seconds. The charge and oil-pressure lamps stay lit while
 * the dashboard is on and the engine is not working.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class MilitaryRG31IgnitionControllerComponent : BaseVehicleComponent
    {
        [Tooltip("Seconds of the lamp test after the dashboard switches on")]
        [SerializeField] private float lampTestTime = 3f;
        [Tooltip("Seconds that the pre-heating lamp stays lit after the dashboard switches on")]
        [SerializeField] private float preheatTime = 5f;

        private IEngine engine;
        private IIgnitionControllerWithBlocker ignition;
        private float dashboardTime;

        public bool Battery1Enabled { get; set; }

        public bool Battery2Enabled { get; set; }

        public bool KeyActive { get; set; }

        public bool Ignition { get; set; }

        public bool BatteryChargeLight => DashboardOn && !EngineWorking;

        public bool LowOilPressureLight => DashboardOn && !EngineWorking;

        /// <summary>
        /// With the default times, Solen stays lit for 5 seconds and the three lamp-test lights for
        /// 3.
        /// </summary>
        public bool SolenLight => DashboardOn && dashboardTime < preheatTime;

        public bool EngineRedLight => LampTest;

        public bool EngineYellowLight => LampTest;

        public bool TransmissionModLight => LampTest;

        private bool DashboardOn => (Battery1Enabled || Battery2Enabled) && KeyActive;

        private bool LampTest => DashboardOn && dashboardTime < lampTestTime;

        /// <summary>
        /// A missing engine counts as not working, so the charge and oil lamps light with the
        /// dashboard.
        /// </summary>
        private bool EngineWorking => engine != null && engine.IsWorking();

        public override void InjectDependencies(IContainer container)
        {
            engine = container.GetVehicleComponent<IEngine>();
            ignition = container.GetVehicleComponent<IIgnitionControllerWithBlocker>();
        }

        // The start waits for a battery
        public override void OnUpdate()
        {
            ignition.SetBlocked(this, !Battery1Enabled && !Battery2Enabled);
            dashboardTime = DashboardOn ? dashboardTime + Time.deltaTime : 0f;
        }
    }
}
