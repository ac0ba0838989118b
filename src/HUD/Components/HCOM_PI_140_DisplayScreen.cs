/*
 * Shows or clears the texts and icons of the display screen depending on the ignition key. Texts
 * and icons are cleared during initialization. Once the vehicle service is ready, Update
 * re-applies the "on" state every frame while KeyState equals Key.ON.
 */
using TellaDor.Services;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_140_DisplayScreen : HCOM_PI_DP_DisplayScreen
    {
        private HDES_PI_140_DisplayScreen _descriptor;

        [Inject]
        private IVehicleService _vehicleService;

        /// <summary>
        /// Initialized becomes true either right away or when the vehicle service signals
        /// readiness; until then Update does nothing.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_140_DisplayScreen)descriptor;
            base.InitializeComponent(screen, descriptor);
            if (_vehicleService.IsServiceReady)
            {
                Initialized = true;
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }

            ForceDisplayTexts(false);
        }

        /// <summary>
        /// Every descriptor field is optional and skipped when null. True only sets the speed unit
        /// label and shows the two icons; false clears every text and hides both icons.
        /// </summary>
        public override void ForceDisplayTexts(bool state)
        {
            if (state)
            {
                if (_descriptor.speedText != null)
                {
                    _descriptor.speedText.text = "km/h";
                }

                if (_descriptor.bookIcon != null)
                {
                    SetActive(_descriptor.bookIcon, true);
                }

                if (_descriptor.hourIcon != null)
                {
                    SetActive(_descriptor.hourIcon, true);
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

                if (_descriptor.speedText != null)
                {
                    _descriptor.speedText.text = "";
                }

                if (_descriptor.bookIcon != null)
                {
                    SetActive(_descriptor.bookIcon, false);
                }

                if (_descriptor.hourIcon != null)
                {
                    SetActive(_descriptor.hourIcon, false);
                }
            }
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            Initialized = true;
        }

        protected override void Update()
        {
            if (!Initialized)
            {
                return;
            }

            base.Update();

            // Runs on every frame the key is on, rewriting the same label and icon state each
            // time.
            if (KeyState == (int)Key.ON)
            {
                ForceDisplayTexts(true);
            }
        }
    }
}
