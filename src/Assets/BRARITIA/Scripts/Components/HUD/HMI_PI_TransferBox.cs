/*
 * Each frame runs the base update and then CheckValues, which polls tortoise gear, transfer box
 * neutral, the transfer box type input and the dashboard switch. Gear and neutral images follow
 * telemetry value 1 only while the switch reads 1, and the type input selects the low, neutral or
 * high toggle. The engine-running and ignition-key overrides only store their values in the base
 * properties.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_TransferBox : GenericPanelHandlerPI
    {
        HDES_PI_TransferBox _descriptor;

        /// <summary>
        /// The type cache starts at -1, so any first reading, including 0, counts as a change and
        /// sets a toggle.
        /// </summary>
        float _tortoiseMod, _keyActiveValue, _transferBoxNeutral, _transferBoxTypeToggle = -1f;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_TransferBox)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override  void InitDict()
        {

            if (_descriptor.TrasmissionModImage != null)
            {
                AddSprite(TelemetryId.GearTortu, _descriptor.TrasmissionModImage);
            }

            if (_descriptor.TrasmissionModIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.TrasmissionModIcon);
            }
            if (_descriptor.TransferBoxNeutralImage != null)
            {
                AddSprite(TelemetryId.TransferBoxNeutral, _descriptor.TransferBoxNeutralImage);
            }
        }

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        /// <summary>
        /// Only stores the value, with no panel change here.
        /// </summary>
        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
        }

        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool inValue = (bool)ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                SetActive(image, inValue);
            }
        }

        /// <summary>
        /// Gear and neutral are read before the switch is updated. When the switch goes to 0, only
        /// its icon is hidden in this frame, and on the next frame a gear value of 1 compares
        /// unequal to the zeroed cache, so the gear image is hidden through the 0 result.
        /// </summary>
        void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.GearTortu, out float value))
            {
                if (value != _tortoiseMod)
                {
                    _tortoiseMod = (value == 1 && _keyActiveValue == 1) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.GearTortu, _tortoiseMod);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.TransferBoxNeutral, out value))
            {
                if (value != _transferBoxNeutral)
                {
                    _transferBoxNeutral = (value == 1 && _keyActiveValue == 1) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.TransferBoxNeutral, _transferBoxNeutral);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.TransferBoxTypeInput, out value))
            {
                if(value != _transferBoxTypeToggle)
                {
                    _transferBoxTypeToggle = value;
                    SetTransferBoxParam();
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out value))
            {
                if (value != _keyActiveValue)
                {
                    _keyActiveValue = value;
                    ApplyOnPanel(TelemetryId.DashboardSwitch, _keyActiveValue);
                    if (_keyActiveValue == 0)
                    {
                        _tortoiseMod = 0;
                        _transferBoxNeutral = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Values 0, 1 and 2 select the low, neutral and high toggles. For 2 without a high toggle,
        /// the low toggle is turned off instead. Any other value changes nothing.
        /// </summary>
        void SetTransferBoxParam()
        {
            switch (_transferBoxTypeToggle)
            {
                case 0:
                    _descriptor.TransmissionLowToggle.isOn = true;
                    break;
                case 1:
                    _descriptor.TransmissionNeutralToggle.isOn = true;
                    break;
                case 2:
                    if (_descriptor.TransmissionHighToggle != null)
                        _descriptor.TransmissionHighToggle.isOn = true;
                    else
                        _descriptor.TransmissionLowToggle.isOn = false;
                    break;
                default:
                    break;
            }
        }
    }
}
