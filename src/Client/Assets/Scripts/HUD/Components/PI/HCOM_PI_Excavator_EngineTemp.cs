/*
 * Drives the excavator's engine-temperature needle from telemetry. Setup waits for the vehicle
 * service: once its RemoteStaticInfo is available, the needle range is taken from the vehicle's
 * engine temperature settings and Initialized is set, which gates Update. Each frame CheckValues
 * tracks the key, engine temperature and motor status. A key change or a new temperature starts a
 * coroutine that eases the needle toward its target angle, and turning the key off sends the
 * needle back toward 0.
 */
namespace TellaDor.HUD
{
    using System;
    using System.Collections.Generic;
    using Zenject;
    using TellaDor.Services;
    using TellaDor.Services.Telemetry;
    using UnityEngine;
    using VehicleDynamics;

    public class HCOM_PI_Excavator_EngineTemp : GenericPanelHandlerPI
    {
        [Inject]
        private IVehicleService _vehicleService;
        protected NeedleHandler _needleHandler;

        private HDES_PI_Excavator_EngineTemp _descriptor;
        private VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        private float _engineTemperature, _key1On, _motorStatus;
        /// <summary>
        /// The NeedleHandler is built before base initialization and supplies the rotation math and
        /// needle speed used by the coroutines below.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Excavator_EngineTemp) descriptor;
            _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);
            base.InitializeComponent(screen, descriptor);

            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
                SetUserVehicleHelper();
            }
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            SetUserVehicleHelper();
        }

        private void SetUserVehicleHelper()
        {
            // With no vehicle info, Initialized stays false and Update skips all polling.
            if (_userVehicleHelper == null)
            {
                return;
            }

            if (!ObjectUtil.IsNull(_descriptor.engineTempNeedle.Pivot))
            {
                SetDefaultTempValues();
            }
            Initialized = true;
        }

        private void SetDefaultTempValues()
        {
            // The needle spans the minTemp to breakdownTemp range from the vehicle's engine
            // temperature settings.
            _descriptor.engineTempNeedle.MinValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.minTemp;
            _descriptor.engineTempNeedle.MaxValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.breakdownTemp;
        }

        private void OnEngineTemperature(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.engineTempNeedle.Pivot))
            {
                return;
            }

            // The needle moves only when motor status and key are both exactly 1. Otherwise
            // CheckValues still caches the new temperature but the needle is not moved.
            if (_motorStatus == 1f && _key1On == 1f)
            {
                SetEngineTemperatureNeedle(value);
            }
        }

        internal void SetEngineTemperatureNeedle(float value)
        {
            // The HudData flag picks the variant: SimulatedRotation passes every angle through
            // KeepAngleInBounds, while SimulatedReverseRotation uses raw angles. Each call starts
            // a new coroutine, and the lambda captures the value, so each coroutine's target
            // reading is fixed.
            if (_userVehicleHelper.HudData.keepHeatAngleInBounds)
            {
                coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.engineTempNeedle, () => value));
            }
            else
            {
                coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.engineTempNeedle, () => value));
            }
        }

        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // localEulerAngles.z lies in 0 to 360, and Lerp moves straight between the numbers.
            // Going from 350 to 10 therefore sweeps down through 180 rather than crossing 0.
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
            // Each frame closes the fraction NeedleVelocity * deltaTime of the gap; with a gap of
            // 90 and a fraction of 0.1 the needle moves 9 degrees. The loop ends once the needle
            // is within 0.1 degrees of the target.
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Uses the same easing as above, but the start, the target and every step pass through
            // KeepAngleInBounds.
            float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        protected override void SetInitialValues()
        {
            if (ObjectUtil.IsNotNull(_descriptor.engineTempNeedle.Pivot))
            {
                // Drives the needle toward the angle for value 0 whenever a pivot exists.
                SetEngineTemperatureNeedle(0);
            }
        }

        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out float telemetry) && telemetry != _key1On)
            {
                _key1On = telemetry;
                // Key on moves the needle to the current temperature from NeedleValueFor even if
                // the motor is off. Key off returns it toward 0 through SetInitialValues.
                if (_key1On == 1)
                {
                    if (_descriptor.engineTempNeedle.Pivot)
                    {
                        SetEngineTemperatureNeedle(NeedleValueFor(TelemetryId.EngineTemperature));
                    }
                }
                else if (_key1On == 0)
                {
                    SetInitialValues();
                }
            }

            if (_descriptor.engineTempNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.EngineTemperature, out telemetry) && _engineTemperature != telemetry)
            {
                _engineTemperature = telemetry;
                OnEngineTemperature(telemetry);
            }

            // Motor status is read after temperature, so OnEngineTemperature in the same frame
            // sees the previous frame's motor status.
            if (_telemetryService.TryGetValue(TelemetryId.MotorStatus, out telemetry) && _motorStatus != telemetry)
            {
                _motorStatus = telemetry;
            }
        }

        protected override void Update()
        {
            if (!Initialized)
            {
                return;
            }
            CheckValues();
        }
    }
}
