using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The ignition panel of the military RG31. Either battery switch gives power; the dashboard switch (key) with
    /// power on lights the panel, which starts with the lamp test (engine red and yellow lamps, transmission module
    /// lamp) and the pre-heating lamp; the battery charge and low oil pressure lamps stay lit while the engine is not
    /// working. The cockpit sets the battery switches, the key and the ignition button; the lamps go to the data bus.
    /// </summary>
    public class MilitaryRG31IgnitionControllerComponent : BaseVehicleComponent
    {
        [Tooltip("Seconds of the lamp test after the dashboard switches on")]
        [SerializeField] private float lampTestTime = 3f;
        [Tooltip("Seconds that the pre-heating lamp stays lit after the dashboard switches on")]
        [SerializeField] private float preheatTime = 5f;

        private IEngine engine;
        private float dashboardTime;

        public bool Battery1Enabled { get; set; }

        public bool Battery2Enabled { get; set; }

        /// <summary>The dashboard switch (key) is on.</summary>
        public bool KeyActive { get; set; }

        /// <summary>The ignition button is pressed.</summary>
        public bool Ignition { get; set; }

        public bool BatteryChargeLight => DashboardOn && !EngineWorking;

        public bool LowOilPressureLight => DashboardOn && !EngineWorking;

        public bool SolenLight => DashboardOn && dashboardTime < preheatTime;

        public bool EngineRedLight => LampTest;

        public bool EngineYellowLight => LampTest;

        public bool TransmissionModLight => LampTest;

        private bool DashboardOn => (Battery1Enabled || Battery2Enabled) && KeyActive;

        private bool LampTest => DashboardOn && dashboardTime < lampTestTime;

        private bool EngineWorking => engine != null && engine.IsWorking();

        public override void InjectDependencies(IContainer container)
        {
            engine = container.GetVehicleComponent<IEngine>();
        }

        public override void OnUpdate()
        {
            dashboardTime = DashboardOn ? dashboardTime + Time.deltaTime : 0f;
        }
    }
}
