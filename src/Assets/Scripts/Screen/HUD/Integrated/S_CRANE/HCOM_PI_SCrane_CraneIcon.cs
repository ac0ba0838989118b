/*
 * Rotates the boom of the crane icon to follow the normalized boom-angle telemetry, easing toward
 * the target each frame instead of snapping. InitializeComponent copies the angle limits from the
 * descriptor and sets Initialized, which gates Update. LateUpdate then runs after the boom
 * rotation each frame and resets the hook parent's world rotation.
 */
using DG.Tweening;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component responsible for animate the different movement of the crane in the UI icon.
    /// </summary>
    public class HCOM_PI_SCrane_CraneIcon : GenericPanelHandlerPI
    {
        private HDES_PI_SCrane_CraneIcon _descriptor;

        /// Parameters
        private float boomValue;
        private float hookValue;
        private float boomExtendValue;

        private float minBoom;
        private float maxBoom;
        private float minHook;
        private float maxHook;
        private float maxExtendBoom;

        // Hook Icon
        private float hookScale = 1f;
        private float hookScaleTarget;
        private Vector3 hookChildScale = Vector3.one;

        private float currentZAngle;     // The current rotation of boom
        private float targetZAngle;      // The target rotation of boom
        private float targetBoomExtend;  // The target positions of boom extend
        private float currentBoomExtend; // The current positions of boom extend
        private float initialBoomExtendX;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_SCrane_CraneIcon)descriptor;

            base.InitializeComponent(screen, descriptor);

            minBoom = _descriptor.minBoom;
            maxBoom =  _descriptor.maxBoom;
            minHook = _descriptor.minHook;
            maxHook = _descriptor.maxHook;
            maxExtendBoom = _descriptor.maxExtendedBoom;
            initialBoomExtendX = _descriptor.craneBoomExtendPivot.localPosition.x;
            currentBoomExtend = initialBoomExtendX;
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

            // Mathf.Lerp clamps the normalized value to 0..1, so with minBoom 0 and maxBoom 60 a
            // reading of 0.5 targets 30 degrees. Each frame LerpAngle closes the fraction
            // deltaTime × boomSmoothSpeed of the remaining gap along the shorter way round; at
            // speed 5 and 0.02 s that is 10%. currentZAngle starts at 0, so the icon first swings
            // up from 0.
            if (_telemetryService.TryGetValue(TelemetryId.BoomAngleNormalized, out value) && ObjectUtil.IsNotNull(_descriptor.craneBoomPivot))
            {
                if (value != boomValue)
                {
                    boomValue = value;
                    targetZAngle = Mathf.Lerp(minBoom, maxBoom, boomValue);
                }

                // Animate current rotation with default boom smooth speed
                currentZAngle = Mathf.LerpAngle(currentZAngle, targetZAngle, Time.deltaTime * _descriptor.boomSmoothSpeed);

                // Apply rotation
                _descriptor.craneBoomPivot.localEulerAngles = new Vector3(0, 0, currentZAngle);
            }
        }

        private void LateUpdate()
        {
            // Setting the world rotation to identity after Update has rotated the boom keeps the
            // hook parent unrotated in world space, whatever rotation its parents carry.
            _descriptor.craneHookParent.rotation = Quaternion.identity;
        }
    }
}
