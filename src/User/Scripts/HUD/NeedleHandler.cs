/*
 * Turns a numeric source into needle rotation. Each registered needle gets a per-frame coroutine
 * on the coroutine service that reads a value through a delegate, clamps it to the needle's range,
 * maps it linearly onto an angle and eases the pivot toward it. Values come from the data bus or
 * the telemetry service, depending on which constructor was used; the other source stays null, so
 * only the matching NeedleValueFor overload can read. Coroutines are started under this instance,
 * so UnRegisterNeedle and Close stop all of them at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Telemetry;
using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Needle calculations handler
    /// </summary>
    public class NeedleHandler
    {
        private IDataBusService _dataBusService;

        private ITelemetryService _telemetryService;

        private ICoroutineService _coroutineService;

        /// <summary>
        /// Default easing speed, used whenever a needle's own Velocity is 0.
        /// </summary>
        public float NeedleVelocity = 5f;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NeedleHandler(float needleVelocity, IDataBusService dataBus, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleVelocity;
            if(dataBus != null)
            {
                _dataBusService = dataBus;
            }

            _coroutineService = coroutineService;
        }

        public NeedleHandler(float needleVelocity, ITelemetryService telemetryService, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleVelocity;
            if (telemetryService != null)
            {
                _telemetryService = telemetryService;
            }

            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Returns needle value based on id.
        /// </summary>
        public float NeedleValueFor(DataBusKey id)
        {
            DataBusObject readObj;

            // A failed read returns 0; CalculateNeedleValue then raises it to MinValue when the
            // needle's range starts above 0.
            if(!_dataBusService.TryRead(id, out readObj))
            {
                return 0f;
            }

            // The cast unboxes Value, so the stored object must be a boxed float.
            return (float)readObj.Value;
        }

        /// <summary>
        /// Returns needle value based on id.
        /// </summary>
        public float NeedleValueFor(TelemetryId id)
        {
            float result;
            if(!_telemetryService.TryGetValue(id, out result))
            {
                return 0f;
            }

            return result;
        }

        /// <summary>
        /// Starts a smooth needle movement
        /// </summary>
        public void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _coroutineService.StartCoroutine(this, SmoothRotation(needle, needleValue));
        }

        /// <summary>
        /// Registers a Needle to the NeedleHandler and starts a smooth needle movement within the needle bounds
        /// </summary>
        public void RegisterNeedleInBounds(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _coroutineService.StartCoroutine(this, SmoothRotationInBounds(needle, needleValue));
        }

        /// <summary>
        /// Un-registers and destroys all smooth needles.
        /// </summary>
        public void UnRegisterNeedle()
        {
            _coroutineService.StopAllCoroutines(this);
        }

        /// <summary>
        /// Smooths needle from current position to destination value and keeps angle within +180 to -180.
        /// </summary>
        public IEnumerator<float> SmoothRotation(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            // Unity reports the euler z in 0..360, so both the current and target angles are
            // wrapped into -180..180 to ease on the same scale; for example, 350 is treated as
            // -10.
            float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            while (true)
            {
                destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));
                // The target is sampled before waiting a frame, so each step moves toward the
                // value read one frame earlier.
                yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();

                // Within 0.1 degrees the needle snaps to the target. Otherwise it covers velocity
                // × deltaTime of the remaining gap; for example, velocity 5 at 0.02 s moves 10% of
                // the way per frame.
                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                }
                else
                {
                    currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, ((needle.Velocity != 0f) ? needle.Velocity : NeedleVelocity) * Time.deltaTime));
                    SetRotation(needle.Pivot, currentValue);
                }
            }
        }

        public IEnumerator<float> SmoothRotationInBounds(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            // Same loop as SmoothRotation, but angles are used as read, so the start is the
            // pivot's raw euler z and nothing is wrapped.
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            while (true)
            {
                destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
                yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();

                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                }
                else
                {
                    currentValue = Mathf.Lerp(currentValue, destinationValue, ((needle.Velocity != 0f) ? needle.Velocity : NeedleVelocity) * Time.deltaTime);
                    SetRotation(needle.Pivot, currentValue);
                }
            }
        }

        /// <summary>
        /// Smooths needle from current  position to destination value.
        /// </summary>
        protected IEnumerator<float> SmoothReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Ends once within 0.1 degrees of the target and always uses NeedleVelocity, ignoring
            // the needle's own Velocity.
            float currentValue = needle.Pivot.localEulerAngles.z;

            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
                yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();

                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                }
                else
                {
                    currentValue = Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime);
                    SetRotation(needle.Pivot, currentValue);
                }
            }
        }

        /// <summary>
        /// Smooths needle from current position to destination value without keeping angle within +180 to -180. 
        /// </summary>
        public IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);

            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

            // Ends once within 0.1 degrees; unlike the looping versions, it never snaps exactly
            // onto the target.
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
                yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();
                currentValue = Mathf.Lerp(currentValue, destinationValue, ((needle.Velocity != 0f) ? needle.Velocity : NeedleVelocity) * Time.deltaTime);
                SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        ///  Calculates needle rotation based on needle value and min/max value, rotation.
        /// </summary>
        public float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
        {
            // Linear map from value to angle. For example, range 0..200 onto rotations 120..-120
            // maps 50 to 120 + (-240/200)*50 = 60. MaxValue must differ from MinValue.
            return needle.MinValueRotation +
                (((needle.MaxValueRotation - needle.MinValueRotation) / (needle.MaxValue - needle.MinValue)) * (value - needle.MinValue));
        }


        /// <summary>
        /// Maps MinValue..0 onto MinValueRotation..0, so value 0 lands at rotation 0.
        /// </summary>
        public float CalculateRotationElectricNegativeValues(AbstractHComponentDescriptor.Needle needle, float value)
        {
            return needle.MinValueRotation +
                (((0 - needle.MinValueRotation) / (0 - needle.MinValue)) * (value - needle.MinValue));
        }

        /// <summary>
        /// Maps 0..MaxValue onto 0..MaxValueRotation.
        /// </summary>
        public float CalculateRotationElectricPositiveValues(AbstractHComponentDescriptor.Needle needle, float value)
        {
            return 0 +
                (((needle.MaxValueRotation - 0) / (needle.MaxValue - 0)) * (value - 0));
        }

        /// <summary>
        /// Set needle rotation.
        /// </summary>
        public void SetRotation(Transform pivot, float rotation)
        {
            // Unity's bool conversion skips a missing or destroyed pivot.
            if (pivot)
                pivot.localEulerAngles = Vector3.forward * rotation;
        }

        /// <summary>
        /// Keeps angle in +180 to -180 range.
        /// </summary>
        public float KeepAngleInBounds(float currentValue)
        {
            // Removes or adds whole turns; for example, 350 becomes -10 and -540 becomes -180.
            for (; currentValue > 180f; currentValue -= 360f) { }
            for (; currentValue < -180f; currentValue += 360f) { }
            return currentValue;
        }

        public float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Takes the absolute value first, so -30 is clamped like 30;
            // CalculateElectricNeedleValue keeps the sign for ranges below zero.
            return Mathf.Clamp(Mathf.Abs(value.Invoke()), needle.MinValue, needle.MaxValue);
        }

        public float CalculateElectricNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return Mathf.Clamp(value.Invoke(), needle.MinValue, needle.MaxValue);
        }

        public void Close()
        {
            // Same effect as UnRegisterNeedle: every coroutine this handler started is stopped.
            _coroutineService.StopAllCoroutines(this);
        }
    }
}
