/*
 * Adapts the shared display screen to a machine with five transmission modes, writing a direction
 * letter for the AutomaticMode reading each time Gears is called.
 */
using TellaDor.Services.Telemetry;
using TMPro;

namespace TellaDor.HUD {
    public class HCOM_PI_798_DisplayScreen : HCOM_PI_DP_DisplayScreen {
        private HDES_PI_798_DisplayScreen _descriptor;
        private float autoGearValue = -5;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_798_DisplayScreen) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
            ForceDisplayTexts(false);
        }

        protected override void Update() {
            base.Update();
        }

        /// <summary>
        /// Stores the engine flag without calling the base handler.
        /// </summary>
        protected override void OnMachEngineRunning(bool isEngineRunning) {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnMachIgnitionKey(int keyState) {
            base.OnMachIgnitionKey(keyState);
        }

        /// <summary>
        /// Letters are wrapped in a TextMeshPro mspace tag so each is drawn at a fixed 0.47em
        /// advance. Modes 1 and 3 show N and 2 shows R, and all three clear gearText1, while 4 (D)
        /// and 5 (L) keep it. The text is rewritten on every call, with no change check.
        /// </summary>
        public override void Gears() {
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticMode, out var value)
                && _descriptor.gearText2.IsNotNull()) {
                autoGearValue = value;
                switch (autoGearValue) {
                    case 1:
                        _descriptor.gearText2.text = "<mspace=0.47em>N</mspace>";
                        _descriptor.gearText1.text = "";
                        break;
                    case 2:
                        _descriptor.gearText2.text = "<mspace=0.47em>R</mspace>";
                        _descriptor.gearText1.text = "";
                        break;
                    case 3:
                        _descriptor.gearText2.text = "<mspace=0.47em>N</mspace>";
                        _descriptor.gearText1.text = "";
                        break;
                    case 4:
                        _descriptor.gearText2.text = "<mspace=0.47em>D</mspace>";
                        break;
                    case 5:
                        _descriptor.gearText2.text = "<mspace=0.47em>L</mspace>";
                        break;
                }
            }
        }
    }
}
