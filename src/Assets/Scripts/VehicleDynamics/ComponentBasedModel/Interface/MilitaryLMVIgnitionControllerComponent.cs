/*
 * Blocks the injected ignition while TgcEnabled is false. It times how long the key has been
 * active, which limits how long the blink code and heater blinking last. The timer drops back to
 * zero whenever the key goes inactive.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class MilitaryLMVIgnitionControllerComponent : BaseVehicleComponent
    {
        [Tooltip("Seconds that the blink code lamp stays lit after the dashboard switches on")]
        [SerializeField] private float blinkCodeTime = 3f;
        [Tooltip("Seconds that the heaters pre-heat after the dashboard switches on")]
        [SerializeField] private float preheatTime = 5f;

        private float keyActiveTime;
        private IIgnitionControllerWithBlocker ignition;

        public bool TgcEnabled { get; set; }

        public bool KeyInputState { get; set; }

        public bool Ignition { get; set; }

        public bool KeyEnabled => TgcEnabled;

        public bool KeyActive => KeyEnabled && KeyInputState;

        public bool IndicatorsEnabled => KeyActive;

        /// <summary>
        /// With the defaults, the blink code shows for the first 3 seconds of key activity and the
        /// heaters blink for the first 5.
        /// </summary>
        public bool BlinkCodeEnabled => KeyActive && keyActiveTime < blinkCodeTime;

        public bool HeatersBlinking => KeyActive && keyActiveTime < preheatTime;

        public override void InjectDependencies(IContainer container)
        {
            ignition = container.GetVehicleComponent<IIgnitionControllerWithBlocker>();
        }

        // The start waits for the TGC master
        public override void OnUpdate()
        {
            // Passing this component as the blocker key lets other components block the same
            // ignition independently of it.
            ignition.SetBlocked(this, !KeyEnabled);
            keyActiveTime = KeyActive ? keyActiveTime + Time.deltaTime : 0f;
        }
    }
}
