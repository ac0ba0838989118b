/*
 * Shows the crane cabin's quick values: a three-colour load slider, load, radius, boom and hook
 * figures, overload and limit indicators, and the hare/eco mode icon. Each frame CheckValues
 * compares every telemetry reading with its cached float and updates the UI only on change,
 * skipping any id whose descriptor element is missing. The caches start at 0, so an initial 0
 * reading leaves the authored state. The warning indicator is shared by the overload and
 * extended-limit readings, which both write it.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component responsible for display crane cabin quick values.
    /// </summary>
    public class HCOM_PI_SCrane_QTValues : GenericPanelHandlerPI
    {
        private HDES_PI_SCrane_QTValues _descriptor;
        
        private float loadPercentageSlider;
        private float maxCurrentLoad;
        private float currentLoad;
        private float loadRadius;
        private float boomLongitude;
        private float boomHeight; 
        private float hookLongitude;
        private float hookHeight;
        
        private float stop;
        private float warning;
        private float limitExtended;
        private float limitSwitch;
        
        private float hareMod;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_SCrane_QTValues)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            if (Initialized)
            {
                CheckValues();
            }
        }

        private void CheckValues()
        {
            float value;

            // The green, yellow and red sliders all take the same load percentage; the check
            // requires all three to be assigned, so one missing slider stops updates to the other
            // two.
            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentLoadPercent, out value) && ObjectUtil.IsNotNull(_descriptor.loadPercentageSliderGreen)  && ObjectUtil.IsNotNull(_descriptor.loadPercentageSliderYellow)  && ObjectUtil.IsNotNull(_descriptor.loadPercentageSliderRed) && value != loadPercentageSlider)
            {
                loadPercentageSlider = value;
                if (value == 0)
                {
                    _descriptor.loadPercentageSliderGreen.value = 0;
                    _descriptor.loadPercentageSliderYellow.value = 0;
                    _descriptor.loadPercentageSliderRed.value = 0; 
                }
                else
                {
                    _descriptor.loadPercentageSliderGreen.value = loadPercentageSlider;
                    _descriptor.loadPercentageSliderYellow.value = loadPercentageSlider;
                    _descriptor.loadPercentageSliderRed.value = loadPercentageSlider;    
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneMaxLoad, out value) && ObjectUtil.IsNotNull(_descriptor.maxCurrentLoad) && value != maxCurrentLoad)
            {
                maxCurrentLoad = value;
                // Maximum and current load are divided by 1000 and shown to one decimal, so 12500
                // shows as "12.5".
                _descriptor.maxCurrentLoad.text = (maxCurrentLoad / 1000).ToString("F1");
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneCurrentLoad, out value) && ObjectUtil.IsNotNull(_descriptor.currentLoad) && value != currentLoad)
            {
                currentLoad = value;
                _descriptor.currentLoad.text = (currentLoad / 1000).ToString("F1");
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneLoadRadio, out value) && ObjectUtil.IsNotNull(_descriptor.loadRadius) && value != loadRadius)
            {
                loadRadius = value;
                _descriptor.loadRadius.text = loadRadius.ToString("F1");
            }
            if (_telemetryService.TryGetValue(TelemetryId.CraneBoomLength, out value) && ObjectUtil.IsNotNull(_descriptor.boomLongitude) && value != boomLongitude)
            {
                boomLongitude = value;
                _descriptor.boomLongitude.text = boomLongitude.ToString("F1");
            }  
            if (_telemetryService.TryGetValue(TelemetryId.CraneBoomHeight, out value) && ObjectUtil.IsNotNull(_descriptor.boomHeight) && value != boomHeight)
            {
                boomHeight = value;
                _descriptor.boomHeight.text = boomHeight.ToString("F1");
            }          
            if (_telemetryService.TryGetValue(TelemetryId.CraneWindedCable, out value) && ObjectUtil.IsNotNull(_descriptor.hookLongitude) && value != hookLongitude)
            {
                hookLongitude = value;
                // The cable length is zero-padded to three digits by hand: 0 gives "000", 7 gives
                // "007", 42 gives "042", and 100 or more is shown unpadded.
                if (value == 0f)
                {
                    _descriptor.hookLongitude.text = "000";
                }
                else if (value != 0f && value < 10f)
                {
                    _descriptor.hookLongitude.text = "00" + hookLongitude.ToString("F0");
                }
                else if (value >= 10f && value < 100)
                {
                    _descriptor.hookLongitude.text = "0" + hookLongitude.ToString("F0");
                }
                else
                {
                    _descriptor.hookLongitude.text = hookLongitude.ToString("F0");
                }
            }   
            if (_telemetryService.TryGetValue(TelemetryId.CraneHookHeight, out value) && ObjectUtil.IsNotNull(_descriptor.hookHeight) && value != hookHeight)
            {
                hookHeight = value;
                _descriptor.hookHeight.text = hookHeight.ToString("F0");
            }

            // Each limit flag shows its indicator only when the reading is exactly 1; every other
            // value hides it.
            if (_telemetryService.TryGetValue(TelemetryId.CraneCriticalOverload, out value) && ObjectUtil.IsNotNull(_descriptor.stop) && value != stop)
            {
                stop = value;
                
                if (stop == 1)
                {
                    SetActive(_descriptor.stop, true);
                }
                else
                {
                    SetActive(_descriptor.stop, false);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneOverload, out value) && ObjectUtil.IsNotNull(_descriptor.warning) && value != warning)
            {
                warning = value;
                
                if (warning == 1)
                {
                    SetActive(_descriptor.warning, true);
                }
                else
                {
                    SetActive(_descriptor.warning, false);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneLimitSwitch, out value) && ObjectUtil.IsNotNull(_descriptor.limitSwitch) && value != limitSwitch)
            {
                limitSwitch = value;
                
                if (limitSwitch == 1)
                {
                    SetActive(_descriptor.limitSwitch, true);
                }
                else
                {
                    SetActive(_descriptor.limitSwitch, false);
                }
            }
            
            if (_telemetryService.TryGetValue(TelemetryId.CraneLimitExtended, out value) && ObjectUtil.IsNotNull(_descriptor.limitExtended) && value != limitExtended)
            {
                limitExtended = value;
                
                // An extended limit forces the warning indicator on; when it clears, the warning
                // follows the last overload reading cached in warning, so it stays lit only if
                // overload is still 1.
                if (limitExtended == 1)
                {
                    SetActive(_descriptor.limitExtended, true);
                    SetActive(_descriptor.warning, true);
                }
                else
                {
                    SetActive(_descriptor.limitExtended, false);
                    SetActive(_descriptor.warning, warning == 1);
                }
            }

            // The element checks come before TryGetValue here, so without both images the mode
            // reading is never taken. A value of 1 shows the hare image; anything else shows the
            // eco image, so exactly one of the two is visible.
            if (ObjectUtil.IsNotNull(_descriptor.hareImage) && ObjectUtil.IsNotNull(_descriptor.ecoImage) &&  _telemetryService.TryGetValue(TelemetryId.RabbitTurtle, out value) && value != hareMod)
            {
                hareMod = value;
                SetActive(_descriptor.hareImage, value == 1);
                SetActive(_descriptor.ecoImage, value != 1);
            }
            
        }
    }
}
