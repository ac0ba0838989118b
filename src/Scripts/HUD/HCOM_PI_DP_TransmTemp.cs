/*
 * Moves a transmission temperature needle to follow telemetry, animating it with coroutines run
 * through the injected coroutine service. Initialisation waits until the vehicle service is ready,
 * because the static vehicle info decides which animation is used; until then Initialized stays
 * false and Update does nothing. When the telemetry service has the normalised temperature id,
 * that reading drives the needle. Otherwise a high-temperature flag is mapped to 1 or 0.75, and
 * the needle returns to 0 when the key is off.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_TransmTemp : GenericPanelHandlerPI
    {
        [Inject] private IVehicleService _vehicleService;
        [Inject] private ICoroutineService _coroutineService;

        private HDES_PI_DP_TransmTemp _descriptor;
        private IHScreen _screen;
        /// <summary>
        /// Last reading acted on; -10 makes the first reading count as a change. In the flag path
        /// it stores the raw flag, not the 1 or 0.75 shown.
        /// </summary>
        private float transmTempValue = -10f;

        /// <summary>
        /// Built in InitializeComponent; supplies the needle maths and the NeedleVelocity that both
        /// animations use.
        /// </summary>
        protected NeedleHandler _needleHandler;
        private UserVehicleHelper _userVehicleHelper;

        /// <summary>
        /// If the vehicle service is not ready, the handler subscribes, and
        /// VehicleServiceOnServiceReady finishes the set-up later. If RemoteStaticInfo is null, the
        /// base initialisation is skipped and Initialized stays false.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_TransmTemp)descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(5f, _telemetryService, _coroutineService);

            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                Initialized = true;

                CheckKeyState();
            }
        }

        /// <summary>
        /// Sets the starting position from Key1On. A reading of 1 or more moves the needle to the
        /// current temperature, and a lower reading moves it to 0. A missing Key1On reading or an
        /// unassigned pivot leaves the needle where it is.
        /// </summary>
        private void CheckKeyState()
        {
            float telemValue;

            if (_descriptor.transmTempNeedle.Pivot)
            {
                if (_telemetryService.TryGetValue(TelemetryId.Key1On, out telemValue))
                {
                    if (telemValue >= 1)
                    {
                        if (_descriptor.transmTempNeedle.Pivot)
                        {
                            if (_telemetryService.ContainsId(TelemetryId.TransmissionOilTemperatureNorm))
                            {
                                SetTransmTempNeedle(NeedleValueFor(TelemetryId.TransmissionOilTemperatureNorm));
                            }
                            else if (_telemetryService.TryGetValue(TelemetryId.HighTransmissionTemperatureDumper,
                                out telemValue))
                            {
                                transmTempValue = telemValue;

                                // In the flag path a reading of exactly 1 puts the needle at 1,
                                // and every other reading puts it at 0.75.
                                if (transmTempValue == 1f)
                                {
                                    SetTransmTempNeedle(1f);
                                }
                                else
                                {
                                    SetTransmTempNeedle(0.75f);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ObjectUtil.IsNotNull(_descriptor.transmTempNeedle.Pivot))
                        {
                            SetTransmTempNeedle(0f);
                        }
                    }
                }
            }
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            // Unsubscribes first so this handler runs once, then repeats the tail of
            // InitializeComponent; a null RemoteStaticInfo again leaves the handler uninitialised.
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(_screen, _descriptor);
                Initialized = true;

                CheckKeyState();
            }
        }

        /// <summary>
        /// Each call starts a new coroutine toward value, and the lambda returns that same value
        /// every frame. The HudData flag picks SimulatedRotation, which bounds its angles, over
        /// SimulatedReverseRotation.
        /// </summary>
        private void SetTransmTempNeedle(float value)
        {
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
            {
                _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.transmTempNeedle, () => value));
            }
            else
            {
                _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.transmTempNeedle,
                    () => value));
            }
        }

        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle,
            Func<float> value)
        {
            // Eases from the pivot's current Z angle toward a target recomputed every pass,
            // stopping once within 0.1 degrees.
            var currentValue = needle.Pivot.localEulerAngles.z;
            var destinationValue =
                _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue =
                    _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

                yield return CoroutineUtils.WaitForTheNextFrame();

                // Each frame moves a share of the remaining gap equal to NeedleVelocity times
                // deltaTime. With a velocity of 5 and frames of 0.02 s, a needle at 0 heading for
                // 100 goes to 10, then 19.
                currentValue = UnityEngine.Mathf.Lerp(currentValue, destinationValue,
                    _needleHandler.NeedleVelocity * UnityEngine.Time.deltaTime);

                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Same easing, but the start, the target and each step pass through KeepAngleInBounds.
            var currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            var destinationValue =
                _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue =
                    _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle,
                        _needleHandler.CalculateNeedleValue(needle, value)));

                yield return CoroutineUtils.WaitForTheNextFrame();

                currentValue = _needleHandler.KeepAngleInBounds(UnityEngine.Mathf.Lerp(currentValue, destinationValue,
                    _needleHandler.NeedleVelocity * UnityEngine.Time.deltaTime));

                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Moves the needle only when the pivot is assigned, IsEngineRunning is true and KeyState
        /// is 0 or more.
        /// </summary>
        private void OnTransmTemp(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.transmTempNeedle.Pivot))
            {
                return;
            }

            if (IsEngineRunning)
            {
                if (KeyState >= 0)
                {
                    SetTransmTempNeedle(value);
                }
            }
        }

        /// <summary>
        /// Positions the needle as CheckKeyState does, but from keyState rather than the Key1On
        /// reading.
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState)
        {
            KeyState = keyState;

            if (KeyState >= 1)
            {
                if (_descriptor.transmTempNeedle.Pivot)
                {
                    if (_telemetryService.ContainsId(TelemetryId.TransmissionOilTemperatureNorm))
                    {
                        SetTransmTempNeedle(NeedleValueFor(TelemetryId.TransmissionOilTemperatureNorm));
                    }
                    else
                    {
                        float telemValue;

                        if (_telemetryService.TryGetValue(TelemetryId.HighTransmissionTemperatureDumper,
                            out telemValue))
                        {
                            transmTempValue = telemValue;

                            if (transmTempValue == 1f)
                            {
                                SetTransmTempNeedle(1f);
                            }
                            else
                            {
                                SetTransmTempNeedle(0.75f);
                            }
                        }
                    }
                }
            }
            else
            {
                if (ObjectUtil.IsNotNull(_descriptor.transmTempNeedle.Pivot))
                {
                    SetTransmTempNeedle(0f);
                }
            }
        }

        /// <summary>
        /// If the normalised id exists, a changed reading goes straight to OnTransmTemp; otherwise
        /// a changed high-temperature flag is mapped to 1 or 0.75.
        /// </summary>
        private void CheckValues()
        {
            if (_descriptor.transmTempNeedle.Pivot)
            {
                if (_telemetryService.ContainsId(TelemetryId.TransmissionOilTemperatureNorm))
                {
                    float telemValue;

                    if (_telemetryService.TryGetValue(TelemetryId.TransmissionOilTemperatureNorm, out telemValue))
                    {
                        if (transmTempValue != telemValue)
                        {
                            transmTempValue = telemValue;
                            OnTransmTemp(transmTempValue);
                        }
                    }
                }
                else
                {
                    float telemValue;

                    if (_telemetryService.TryGetValue(TelemetryId.HighTransmissionTemperatureDumper,
                        out telemValue))
                    {
                        if (transmTempValue != telemValue)
                        {
                            transmTempValue = telemValue;

                            if (transmTempValue == 1f)
                            {
                                OnTransmTemp(1f);
                            }
                            else
                            {
                                OnTransmTemp(0.75f);
                            }
                        }
                    }
                }
            }
        }

        protected override void Update()
        {
            if (!Initialized) return;

            base.Update();

            // Readings are polled only while KeyState is 1 or more; key changes themselves go
            // through OnMachIgnitionKey.
            if (KeyState >= 1)
            {
                CheckValues();
            }
        }
    }
}
