/*
 * Drives the central screen's text fields for speed, work hours, time of day and the two gear
 * characters. Initialization completes once the injected vehicle service reports ready, either at
 * once or through its OnServiceReady event. Turning the key to 1 with the engine stopped runs a
 * five-second coroutine that fills the fields with 8s and sets IsInitialAnimation, which stops
 * Update from polling. Afterwards, while KeyState stays 1, Update refreshes the values and then
 * the gear mode each frame. Turning the key to 0 blanks the fields.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{

    /// <summary>
    /// Component for displaying the central screen
    /// </summary>
    public class HCOM_PI_DP_DisplayScreen : GenericPanelHandlerPI
    {
        private HDES_PI_DP_DisplayScreen _descriptor;

        /// <summary>
        /// Injected by Zenject; here it is used only to learn when the vehicle service is ready.
        /// </summary>
        [Inject]
        IVehicleService _vehicleService;

        /// <summary>
        /// -5 marks values not yet read. autoGearValue is the only one read back, by CheckValues,
        /// to decide whether the manual gear is shown.
        /// </summary>
        private float velocityValue = -5;
        private float manualGearValue = -5;
        private float autoGearValue = -5;
        private float timeValue = -5;

        /// <summary>
        /// <see cref="GenericPanelHandlerPI"/>
        /// </summary>
        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor) 
        {
            _descriptor = (HDES_PI_DP_DisplayScreen) descriptor;
            base.InitializeComponent(screen, descriptor);

            // If the service is not ready yet, Initialized stays false and Update does nothing
            // until the event handler sets it.
            if (_vehicleService.IsServiceReady)
            {
                Initialized = true;
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }

            // The fields start blank until the key is turned.
            ForceDisplayTexts(false);
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            Initialized = true;
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.Update"/>
        /// </summary>
        protected override void Update () 
        {
            if (!Initialized)
            {
                return;
            }

            base.Update();

            // CheckValues runs before Gears, so the manual gear check sees the automatic mode
            // stored on the previous frame.
            if (KeyState == 1 && !IsInitialAnimation)
            {
                CheckValues();

                Gears();
            }
        }

        /// <inheritdoc cref="GenericPanelHandlerPI"/>
        protected override void OnMachEngineRunning(bool isEngineRunning) 
        {
            this.IsEngineRunning = isEngineRunning;
        }

        /// <inheritdoc cref="GenericPanelHandlerPI"/>
        protected override void OnMachIgnitionKey(int keyState) 
        {
            this.KeyState = keyState;
            // Only a key turn to 1 with the engine stopped plays the start animation; other
            // states, such as 2, leave the texts as they are.
            if (KeyState == 1 && !this.IsEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(5f));
            }
            else if(KeyState == 0) 
            {
                ForceDisplayTexts(false);
            }

        }

        /// <summary>
        /// The central screen when starts
        /// </summary>
        /// <param name="seconds"> Time enable texts</param>
        IEnumerator<float> InitialAnimation(float seconds) 
        {
            // While this is true, Update skips polling, so the 8s stay on screen for the full
            // duration.
            IsInitialAnimation = true;
            ForceDisplayTexts(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            IsInitialAnimation = false;
        }

        /// <summary>
        /// Display the texts or not
        /// </summary>
        /// <param name="state"> show or hide</param>
        public virtual void ForceDisplayTexts(bool state) 
        {
            // The mspace tag gives TextMeshPro a fixed character width of 0.47em, so digits do not
            // shift as values change. hourText is cleared in the off branch but is not filled with
            // 8s.
            if (state)
            {
                //check if textMesh isn't null
                if (_descriptor.velocityText != null)
                {
                    _descriptor.velocityText.text = "<mspace=0.47em>888.8</mspace>";
                }
                if (_descriptor.fakeWorkHoursText != null)
                {
                    _descriptor.fakeWorkHoursText.text = $"<mspace=0.47em>8888.8</mspace>";
                }
                if (_descriptor.gearText1 != null)
                {
                    _descriptor.gearText1.text = "<mspace=0.47em>8</mspace>";
                }
                if (_descriptor.gearText2 != null)
                {
                    _descriptor.gearText2.text = "<mspace=0.47em>8</mspace>";
                }

            }
            else
            {
                if (_descriptor.velocityText != null)
                {
                    _descriptor.velocityText.text = "";
                }
                if (_descriptor.fakeWorkHoursText != null)
                {
                    _descriptor.fakeWorkHoursText.text = "";
                }
                if (_descriptor.gearText1 != null)
                {
                    _descriptor.gearText1.text = "";
                }
                if (_descriptor.gearText2 != null)
                {
                    _descriptor.gearText2.text = "";
                }
                if (_descriptor.hourText != null)
                {
                    _descriptor.hourText.text = "";
                }
            }
        }

        /// <summary>
        /// Check and update telemetry data on the screen
        /// </summary>
        void CheckValues() 
        {
            // Speed is rounded to whole units by F0, so 42.6 shows 43.
            if (_telemetryService.TryGetValue(TelemetryId.Velocity, out float _velocityValue))
            {
                if(_descriptor.velocityText != null)
                {
                    velocityValue = _velocityValue;
                    if (velocityValue == 0f) 
                    {
                        _descriptor.velocityText.text = $"<mspace=0.47em>0</mspace>";
                    } 
                    else 
                    {
                        _descriptor.velocityText.text = $"<mspace=0.47em>{velocityValue.ToString("F0")}</mspace>";
                    }
                } 
            }
            // The work-hours field shows a fixed value, not telemetry, whenever polling runs.
            if (_descriptor.fakeWorkHoursText != null) {
                _descriptor.fakeWorkHoursText.text = $"<mspace=0.47em>1508.2</mspace>";
            }

            // The telemetry hour is a fractional number of hours: 9.5 gives 570 minutes, split
            // into 9 and 30 and padded to 09:30, while 13.25 gives 13:15. A value of 0 shows
            // 00:00.
            if (_telemetryService.TryGetValue(TelemetryId.CurrentDaytimeHour, out float _timeValue))
            {
                if (_descriptor.hourText != null)
                {
                    timeValue = _timeValue;
                    if (_timeValue != 0f)
                    {
                       
                        var minutes = Mathf.RoundToInt (_timeValue * 60f);
                        var splited = new[] { (minutes / 60).ToString (), (minutes % 60).ToString ("00") };
                        if (_timeValue < 10f) 
                        {
                            splited[0] = "0" + splited[0];
                        }
                        if (splited.Length < 2) 
                        {
                            _descriptor.hourText.text = $"{splited[0]}:00";
                        } 
                        else 
                        {
                            _descriptor.hourText.text = $"{splited[0]}:{splited[1]}";
                        }
                    } 
                    else 
                    {
                        _descriptor.hourText.text = "00:00";
                    }
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.ManualGear, out float _manualGearValue))
            {
                // The manual gear is shown only in reverse (2) or forward (4) mode; in the N
                // modes, Gears clears this field.
                if(_descriptor.gearText1 != null && KeyState == 1)
                {
                    if (autoGearValue == 4f || autoGearValue == 2f) 
                    {
                        manualGearValue = _manualGearValue;
                        _descriptor.gearText1.text = "<mspace=0.47em>" + manualGearValue.ToString("F0") + "</mspace>";
                    } 
                }
            }
        }

        /// <summary>
        /// Check and update gear of the mach on the screen
        /// </summary>
        public virtual void Gears() 
        {
            // Maps the automatic mode value to a letter. Modes 1 and 3 show N and blank the manual
            // gear, 2 shows R and 4 shows F, both keeping the gear number; any other value changes
            // nothing.
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticMode, out float _gearValue))
            {
                if(_descriptor.gearText2 != null)
                    {
                    autoGearValue = _gearValue;

                    switch (autoGearValue)
                    {
                        //UNKNOWN
                        case 1:
                            _descriptor.gearText2.text = "<mspace=0.47em>N</mspace>";
                            _descriptor.gearText1.text = "";
                            break;
                        //REVERSE
                        case 2:
                            _descriptor.gearText2.text = "<mspace=0.47em>R</mspace>";
                            break;
                        //NEUTRAL
                        case 3:
                            _descriptor.gearText2.text = "<mspace=0.47em>N</mspace>";
                            _descriptor.gearText1.text = "";
                            break;
                        //FORWARD
                        case 4:
                            _descriptor.gearText2.text = "<mspace=0.47em>F</mspace>";
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
