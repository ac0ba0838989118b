/*
 * Keeps a dashboard's small status icons in step with telemetry. Each frame, after the base
 * update, CheckValues polls the service and acts only when a reading differs from the value cached
 * in a field. Locked-throttle and auto-retarder readings go through the base ApplyOnPanel to the
 * images registered for their ids in InitDict. The dump status reading picks which single image of
 * topBoxImages is visible. DisplayIndicators and ForceDisplayIndicators set the icons directly,
 * the second setting every icon it touches to the given state.
 */
using DG.Tweening;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Class in charge of controlling the dashboard elements.
    /// </summary>
    public class HCOM_PI_DP_OtherElements : GenericPanelHandlerPI
    {
        /// <summary>
        /// Typed descriptor holding every image this handler shows; set in InitializeComponent and
        /// read by all other methods.
        /// </summary>
        private HDES_PI_DP_OtherElements _descriptor;
        private float wheelValue;
        private float tractionControlValue;
        private float topBoxValue;
        private float machineLockValue;
        private float reverseWarningsValue;
        private float retarderValue;
        private float lockedThrottleValue;

        /// <summary>
        /// The explicit cast throws InvalidCastException for any other descriptor type; _descriptor
        /// is assigned ahead of the base call, and Initialized is set only after it returns.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_OtherElements)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// The base class does its per-frame work first, then telemetry is polled.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        /// <summary>
        /// Registers the retarder and locked-throttle images under their telemetry ids so
        /// ApplyOnPanel and GetValue can find them; an unassigned image is not registered.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.retarderImage != null)
            {
                AddSprite(TelemetryId.AutoRetarderMode, _descriptor.retarderImage);
            }

            if (_descriptor.lockAccekeratorImage != null)
            {
                AddSprite(TelemetryId.LockedThrottle, _descriptor.lockAccekeratorImage);
            }
        }

        /// <summary>
        /// Only the retarder and locked-throttle icons take their state from GetValue, which is
        /// passed state; the other icons, and index 1 of topBoxImages, are hidden whatever state
        /// is.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            if (ObjectUtil.IsNotNull(_descriptor.wheelImage))
            {
                SetActive(_descriptor.wheelImage, false);
            }

            if (ObjectUtil.IsNotNull(_descriptor.tractionControlImage))
            {
                SetActive(_descriptor.tractionControlImage, false);
            }

            if (ObjectUtil.IsNotNull(_descriptor.machineLockImage))
            {
                SetActive(_descriptor.machineLockImage, false);
            }

            if (ObjectUtil.IsNotNull(_descriptor.reverseWarningsImage))
            {
                SetActive(_descriptor.reverseWarningsImage, false);
            }

            if (ObjectUtil.IsNotNull(_descriptor.retarderImage))
            {
                SetActive(_descriptor.retarderImage, GetValue<bool>(TelemetryId.AutoRetarderMode, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.lockAccekeratorImage))
            {
                SetActive(_descriptor.lockAccekeratorImage, GetValue<bool>(TelemetryId.LockedThrottle, state));
            }

            if (ObjectUtil.IsNotNull(_descriptor.topBoxImages))
            {
                SetActive(_descriptor.topBoxImages[1], false);
            }
        }

        /// <summary>
        /// Sets each icon this handler owns to state, but of topBoxImages only index 1.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            if (ObjectUtil.IsNotNull(_descriptor.wheelImage))
            {
                SetActive(_descriptor.wheelImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.tractionControlImage))
            {
                SetActive(_descriptor.tractionControlImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.machineLockImage))
            {
                SetActive(_descriptor.machineLockImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.reverseWarningsImage))
            {
                SetActive(_descriptor.reverseWarningsImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.retarderImage))
            {
                SetActive(_descriptor.retarderImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.lockAccekeratorImage))
            {
                SetActive(_descriptor.lockAccekeratorImage, state);
            }

            if (ObjectUtil.IsNotNull(_descriptor.topBoxImages))
            {
                SetActive(_descriptor.topBoxImages[1], state);
            }
        }

        /// <summary>
        /// Each cached field starts at 0, so a first reading of 0 changes nothing on screen; both
        /// flag readings also require wheelImage to be assigned.
        /// </summary>
        private void CheckValues()
        {
            float telemValue;

            if (_telemetryService.TryGetValue(TelemetryId.LockedThrottle, out telemValue))
            {
                if (_descriptor.wheelImage != null)
                {
                    if (telemValue != lockedThrottleValue)
                    {
                        lockedThrottleValue = telemValue;
                        ApplyOnPanel(TelemetryId.LockedThrottle, lockedThrottleValue);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AutoRetarderMode, out telemValue))
            {
                if (_descriptor.wheelImage != null)
                {
                    if (telemValue != retarderValue)
                    {
                        retarderValue = telemValue;
                        ApplyOnPanel(TelemetryId.AutoRetarderMode, retarderValue);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DumpStatus, out telemValue))
            {
                if (_descriptor.topBoxImages.Length == 0)
                {
                    return;
                }

                // While KeyState is 0, the first image is forced on whatever the reading is, and
                // topBoxValue is reset to 0. After the key state changes, a reading of 3 then
                // differs from 0 and the switch shows image 3, while a reading of 0 leaves image 0
                // showing.
                if (KeyState == 0)
                {
                    foreach (var img in _descriptor.topBoxImages)
                    {
                        SetActive(img, false);
                    }

                    SetActive(_descriptor.topBoxImages[0], true);
                    topBoxValue = 0;
                    return;
                }

                if (telemValue == topBoxValue)
                {
                    return;
                }

                topBoxValue = telemValue;

                // Each case hides all images, then shows the one whose index equals the reading. A
                // reading other than exactly 0 to 4, such as 2.5, matches no case, so the images
                // stay as they were while topBoxValue now holds 2.5.
                switch (telemValue)
                {
                    case 0:
                        foreach (var img in _descriptor.topBoxImages)
                        {
                            SetActive(img, false);
                        }

                        SetActive(_descriptor.topBoxImages[0], true);
                        break;
                    case 1:
                        foreach (var img in _descriptor.topBoxImages)
                        {
                            SetActive(img, false);
                        }

                        SetActive(_descriptor.topBoxImages[1], true);
                        break;
                    case 2:
                        foreach (var img in _descriptor.topBoxImages)
                        {
                            SetActive(img, false);
                        }

                        SetActive(_descriptor.topBoxImages[2], true);
                        break;
                    case 3:
                        foreach (var img in _descriptor.topBoxImages)
                        {
                            SetActive(img, false);
                        }

                        SetActive(_descriptor.topBoxImages[3], true);
                        break;
                    case 4:
                        foreach (var img in _descriptor.topBoxImages)
                        {
                            SetActive(img, false);
                        }

                        SetActive(_descriptor.topBoxImages[4], true);
                        break;
                }
            }
        }
    }
}
