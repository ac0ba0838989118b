/*
 * Drives one HUD needle from the DefLiquidLevelNorm telemetry value. Setup depends on the vehicle
 * service: if it is not ready yet, a handler on OnServiceReady finishes base initialization later,
 * and until then Update does nothing. Once initialized, Update polls the value each frame while
 * KeyState is at least 1, and each change starts a coroutine that eases the needle toward the new
 * angle. The ignition-key callback sends the needle to the current reading or to 0, and the
 * HudData flag keepGasolineAngleInBounds picks which of the two easing coroutines runs.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;
using Debug = UnityEngine.Debug;

namespace TellaDor.HUD
{
    public class HCOM_PI_Shovel_DefLiquidLevel : GenericPanelHandlerPI
    {
        [Inject]
        private IVehicleService _vehicleService;
        [Inject]
        private ICoroutineService _coroutineService;

        /// <summary>
        /// Set by the cast in InitializeComponent; its defLiquidLevelNeedle.Pivot is the transform
        /// every rotation is applied to.
        /// </summary>
        private HDES_PI_Shovel_DefLiquidLevel _descriptor;
        private IHScreen _screen;
        /// <summary>
        /// Built with 5 and the telemetry and coroutine services; supplies the value-to-angle
        /// conversion, KeepAngleInBounds, SetRotation and the NeedleVelocity used by both
        /// coroutines.
        /// </summary>
        protected NeedleHandler _needleHandler;
        private UserVehicleHelper _userVehicleHelper;
        /// <summary>
        /// Last DefLiquidLevelNorm value passed on by CheckValues; it starts at 0, so a first
        /// reading of exactly 0 is not treated as a change.
        /// </summary>
        private float transmTempValue;

        /// <summary>
        /// Screen and descriptor are stored before the readiness check so the deferred handler can
        /// pass them to base.InitializeComponent. If the service is not ready, or RemoteStaticInfo
        /// is null, Initialized stays false and Update returns early.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Shovel_DefLiquidLevel) descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(5, _telemetryService, coroutineService);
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
        /// Reads Key1On straight from telemetry instead of KeyState, so the needle matches the key
        /// right after setup. Nothing moves if the pivot is missing or the value is not available.
        /// </summary>
        private void CheckKeyState()
        {
            if (_descriptor.defLiquidLevelNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.Key1On, out float keyState))
            {
                if (keyState >= 1)
                {
                    if (_descriptor.defLiquidLevelNeedle.Pivot)
                        SetTransmTempNeedle(NeedleValueFor(TelemetryId.DefLiquidLevelNorm));
                }
                else if (ObjectUtil.IsNotNull(_descriptor.defLiquidLevelNeedle.Pivot))
                    SetTransmTempNeedle(0);
            }
        }

        /// <summary>
        /// Unsubscribes first so this runs only once; if RemoteStaticInfo is still null, the
        /// component stays uninitialized and nothing subscribes again.
        /// </summary>
        private void VehicleServiceOnServiceReady(IService service)
        {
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
        /// The value is captured in a lambda, so the coroutine recomputes its target from a fixed
        /// number each frame. Each call starts a new coroutine.
        /// </summary>
        private void SetTransmTempNeedle(float value)
        {
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
                _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.defLiquidLevelNeedle, () => value));
            else
                _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.defLiquidLevelNeedle, () => value));
        }

        /// <summary>
        /// Works on the raw localEulerAngles.z, which Unity reports in 0 to 360. Each frame moves a
        /// fraction NeedleVelocity * deltaTime of the remaining gap: from 0 toward 90 with a
        /// fraction of 0.1, the angle goes 9, then 17.1, and so on.
        /// </summary>
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            var currentValue = needle.Pivot.localEulerAngles.z;
            var destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            // Ends once the angle is within 0.1 of the target; the target is recomputed on every
            // pass.
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

                yield return CoroutineUtils.WaitForTheNextFrame();

                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);

                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Same easing, but the start angle, the target and every step pass through
        /// KeepAngleInBounds, so the 0.1 comparison is made within one angle range.
        /// </summary>
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            var currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            var destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));

                yield return CoroutineUtils.WaitForTheNextFrame();

                currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));

                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Moves the needle only while the base reports IsEngineRunning and KeyState is at least 0.
        /// </summary>
        private void OnTransmTemp(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.defLiquidLevelNeedle.Pivot))
                return;

            if (IsEngineRunning && KeyState >= 0)
                SetTransmTempNeedle(value);
        }

        /// <summary>
        /// With the key at 1 or more, the needle goes to the current normalized reading from
        /// NeedleValueFor; otherwise it returns to 0.
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState)
        {
            KeyState = keyState;
            if (KeyState >= 1)
            {
                if (_descriptor.defLiquidLevelNeedle.Pivot)
                    SetTransmTempNeedle(NeedleValueFor(TelemetryId.DefLiquidLevelNorm));
            }
            else if (ObjectUtil.IsNotNull(_descriptor.defLiquidLevelNeedle.Pivot))
                SetTransmTempNeedle(0);
        }

        /// <summary>
        /// Only a changed reading is forwarded, and only when the needle pivot exists.
        /// </summary>
        private void CheckValues()
        {
            if (_descriptor.defLiquidLevelNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.DefLiquidLevelNorm, out var transm))
                if (transmTempValue != transm)
                {
                    transmTempValue = transm;
                    OnTransmTemp(transm);
                }
        }

        /// <summary>
        /// Until the deferred setup completes, neither the base update nor the polling runs.
        /// </summary>
        protected override void Update()
        {
            if (!Initialized)
                return;

            base.Update();
            if (KeyState >= 1)
                CheckValues();
        }
    }
}
