/*
 * Shows the machine's blade, ripper, load and gear telemetry as text labels on an instrument
 * panel. Once telemetry is ready, Update calls CheckValues every frame. CheckValues reads each
 * telemetry value, compares it with the copy cached in a field, and rewrites the matching
 * descriptor label only when the value has changed. Each reading has its own number format and
 * unit suffix.
 */
using DG.Tweening;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using Zenject;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_PI_246_FunctionalInfo : GenericPanelHandlerPI
    {
        #region Fields

        /// <summary>
        /// Holds the label references. It is cast from the descriptor passed to
        /// InitializeComponent.
        /// </summary>
        private HDES_PI_246_FunctionalInfo _descriptor;
        /// <summary>
        /// Last value written to each label. These fields start at 0, so a first reading of exactly
        /// 0 does not count as a change and leaves the label as the descriptor set it.
        /// </summary>
        private float bladeTilt;
        private float bladeLift;
        private float bladeRot;
        private float rippersLift;
        private float bladeFillPerc;
        private float bladeLoad;
        private float avgBladeLoad;
        private float avgBladeFillPerc;
        private float avgGear;
        private float reverseTimePerc;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The descriptor is cast before base initialization. Initialized is set at once if
        /// telemetry is already ready; otherwise it waits for OnTelemetryServiceReady, and Update
        /// does nothing until then.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_246_FunctionalInfo)descriptor;

            base.InitializeComponent(screen, descriptor);

            if (_telemetryService.IsServiceReady)
            {
                Initialized = true;
                return;
            }

            _telemetryService.OnServiceReady += OnTelemetryServiceReady;
        }

        public virtual void OnTelemetryServiceReady(IService service)
        {
            // Unsubscribes before setting the flag so the handler runs at most once.
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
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
            // This is only a placeholder, because each TryGetValue call overwrites it.
            var value = -1f;

            // Each block reads a value, checks that its label exists and skips unchanged values,
            // so strings are not rebuilt every frame. F0 rounds to whole numbers: 12.6 shows as
            // "13º".
            if (_telemetryService.TryGetValue(TelemetryId.BladeTilt, out value) && ObjectUtil.IsNotNull(_descriptor.bladeTilt) && (value != bladeTilt))
            {
                bladeTilt = value;
                _descriptor.bladeTilt.text = bladeTilt.ToString("F0") + 'º';
            }


            if (_telemetryService.TryGetValue(TelemetryId.BladeLift, out value) && ObjectUtil.IsNotNull(_descriptor.bladeLift) && (value != bladeLift))
            {
                bladeLift = value;
                _descriptor.bladeLift.text = bladeLift.ToString("F0") + 'º';
            }

            if (_telemetryService.TryGetValue(TelemetryId.BladeRotation, out value) && ObjectUtil.IsNotNull(_descriptor.bladeRot) && (value != bladeRot))
            {
                bladeRot = value;
                _descriptor.bladeRot.text = bladeRot.ToString("F0") + 'º';
            }

            if (_telemetryService.TryGetValue(TelemetryId.RipperLift, out value) && ObjectUtil.IsNotNull(_descriptor.rippersLift) && value != rippersLift)
            {
                rippersLift = value;
                _descriptor.rippersLift.text = rippersLift.ToString("F0") + 'º';
            }

            if (_telemetryService.TryGetValue(TelemetryId.LoadLevel, out value) && (value != bladeFillPerc))
            {
                bladeFillPerc = value;
                // The fraction is scaled to a percentage: 0.456 gives "46%".
                _descriptor.bladeFillPerc.text = (bladeFillPerc * 100).ToString("F0") + '%';
            }

            if (_telemetryService.TryGetValue(TelemetryId.MassLoaded, out value) && ObjectUtil.IsNotNull(_descriptor.bladeLoad) && (value != bladeLoad))
            {
                bladeLoad = value;
                // The value is divided by 1000 and shown with one decimal: 2340 gives "2.3t".
                _descriptor.bladeLoad.text = (bladeLoad / 1000).ToString("F1") + 't';
            }

            if (_telemetryService.TryGetValue(TelemetryId.AVGBladeLoad, out value) && ObjectUtil.IsNotNull(_descriptor.avgBladeLoad) && (value != avgBladeLoad))
            {
                avgBladeLoad = value;
                _descriptor.avgBladeLoad.text = (avgBladeLoad / 1000).ToString("F1") + 't';
            }

            if (_telemetryService.TryGetValue(TelemetryId.DeadLoadAverage, out value) && ObjectUtil.IsNotNull(_descriptor.avgBladeFillPerc) && (value != avgBladeFillPerc))
            {
                avgBladeFillPerc = value;
                _descriptor.avgBladeFillPerc.text = (avgBladeFillPerc * 100).ToString("F0") + '%';
            }

            if (_telemetryService.TryGetValue(TelemetryId.AVGGear, out value) && ObjectUtil.IsNotNull(_descriptor.avgGear) && (value != avgGear))
            {
                avgGear = value;
                _descriptor.avgGear.text = avgGear.ToString("F1");
            }

            if (_telemetryService.TryGetValue(TelemetryId.RGearTimePerc, out value) && ObjectUtil.IsNotNull(_descriptor.reverseTimePerc) && (value != reverseTimePerc))
            {
                reverseTimePerc = value;
                // This value is shown without scaling: 12.4 gives "12%".
                _descriptor.reverseTimePerc.text = reverseTimePerc.ToString("F0") + '%';
            }
        }

        #endregion Methods
    }
}
