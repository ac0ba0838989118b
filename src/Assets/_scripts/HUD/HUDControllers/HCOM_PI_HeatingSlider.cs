/*
 * Shows engine temperature on a slider, building on GenericPanelHandlerPI for the key state,
 * engine-running flag and telemetry service. After InitializeComponent sets Initialized, each
 * Update runs the base update and then polls EngineTemperature. Only changed readings reach
 * OnEngineTemperature, which writes them to the slider while the engine runs and the key state is
 * 0 or more. Ignition changes write the current temperature at once or reset the slider to 0. When
 * the engine reports running, the ignition key is re-read from telemetry.
 */
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_HeatingSlider : GenericPanelHandlerPI 
    {
        private HDES_GP_HeatingSlider _descriptor;

        /// <summary>
        /// Last temperature seen; it starts at 0, so a first reading of exactly 0 is not forwarded.
        /// </summary>
        private float _engineTemperature;

        /// <summary>
        /// The cast throws InvalidCastException if the descriptor is not an HDES_GP_HeatingSlider.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_HeatingSlider)descriptor;
            
            base.InitializeComponent(screen, descriptor);
            
            Initialized = true;
        }
        
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
                       
            _descriptor.heatingSlider.value = 0;
        }
        
        private void OnEngineTemperature(float value)
        {
            if(_descriptor.heatingSlider == null) return;
            
            // Both conditions are needed: a changed temperature while the key is on but the engine
            // is not running is dropped.
            if (IsEngineRunning && KeyState >= 0) // Engine On
            {
                SetEngineHeatingValue(value);
            }
        }
        
        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            
            // Key states of 0 or more count as on, and -1 as off; other negative values only
            // update KeyState.
            if (KeyState >= 0) // Engine On
            {          
                if(_descriptor.heatingSlider != null)
                {                    
                    SetEngineHeatingValue(_telemetryService.GetValue(TelemetryId.EngineTemperature));
                }              
            }
            else if(KeyState == -1) // Engine Off
            {
                SetInitialValues();
            }
        }

        private void SetEngineHeatingValue(float value)
        {
            _descriptor.heatingSlider.value = value;
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            if (IsEngineRunning)
            {
                // Reads IgnitionKey with 0 as the second argument, a state the handler above
                // treats as on.
                OnIgnitionKey(this.GetValue(TelemetryId.IgnitionKey, 0));
            }
        }

        private void CheckValues()
        {
            if (_descriptor.heatingSlider != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.EngineTemperature, out float engineTemperature))
                {
                    // Exact float comparison: any tiny change in the reading counts as new.
                    if (_engineTemperature != engineTemperature)
                    {
                        _engineTemperature = engineTemperature;
                        OnEngineTemperature(engineTemperature);
                    }
                }
            }
        }
        
        protected override void Update()
        {
            // Returns before base.Update, so the base class gets no update until initialization
            // has finished.
            if (!Initialized)
            {
                return;
            }

            base.Update();
            CheckValues();
        }

        public override void ShowComponent(object screenData) {}
    }
}
