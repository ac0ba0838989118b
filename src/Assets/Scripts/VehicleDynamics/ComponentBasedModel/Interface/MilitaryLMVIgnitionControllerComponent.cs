using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The ignition panel of the military LMV. The general current switch (TGC) powers the key; the key turned with
    /// power on switches the dashboard and its indicators on, which start with the lamp test (blink code lamp) and the
    /// thermo-starter heaters blinking while they pre-heat. The cockpit sets the switch, the key and the ignition
    /// button; the panel's lamps go to the data bus.
    /// </summary>
    public class MilitaryLMVIgnitionControllerComponent : BaseVehicleComponent
    {
        [Tooltip("Seconds that the blink code lamp stays lit after the dashboard switches on")]
        [SerializeField] private float blinkCodeTime = 3f;
        [Tooltip("Seconds that the heaters pre-heat after the dashboard switches on")]
        [SerializeField] private float preheatTime = 5f;

        private float keyActiveTime;

        /// <summary>The general current switch (battery master).</summary>
        public bool TgcEnabled { get; set; }

        /// <summary>The key is turned.</summary>
        public bool KeyInputState { get; set; }

        /// <summary>The ignition button is pressed.</summary>
        public bool Ignition { get; set; }

        /// <summary>The key has power.</summary>
        public bool KeyEnabled => TgcEnabled;

        /// <summary>The key is turned with power on: the dashboard is on.</summary>
        public bool KeyActive => KeyEnabled && KeyInputState;

        public bool IndicatorsEnabled => KeyActive;

        public bool BlinkCodeEnabled => KeyActive && keyActiveTime < blinkCodeTime;

        public bool HeatersBlinking => KeyActive && keyActiveTime < preheatTime;

        public override void OnUpdate()
        {
            keyActiveTime = KeyActive ? keyActiveTime + Time.deltaTime : 0f;
        }
    }
}
