/*
 * Drives an articulation-position needle on the HUD from telemetry. Initialization waits for the
 * vehicle service to supply the remote static vehicle info; only then is Initialized set and the
 * needle placed according to the ignition key. After that, ignition changes arrive through
 * OnMachIgnitionKey and value changes are polled in Update. Each accepted change starts a
 * coroutine that eases the needle pivot toward the rotation NeedleHandler computes, using the
 * bounded or the plain variant depending on the vehicle's HUD data.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_140_ArticulationPositionNorm : GenericPanelHandlerPI
    {
        [Inject]
        private IVehicleService _vehicleService;

        private HDES_PI_140_ArticulationPositionNorm _descriptor;

        protected NeedleHandler _needleHandler;

        private UserVehicleHelper _userVehicleHelper;

        private float _artPosValue;

        /// <summary>
        /// The cast throws InvalidCastException when a different descriptor type is passed. If the
        /// vehicle service is not ready yet, setup is deferred to VehicleServiceOnServiceReady.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_140_ArticulationPositionNorm)descriptor;
            _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);
            base.InitializeComponent(screen, descriptor);
            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
                SetUserVehicleHelper();
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }
        }

        /// <summary>
        /// Leaves Initialized false when no static info is available, which keeps Update returning
        /// early.
        /// </summary>
        private void SetUserVehicleHelper()
        {
            if (_userVehicleHelper == null)
            {
                return;
            }

            Initialized = true;
            CheckKeyState();
        }

        /// <summary>
        /// A Key1On reading at or above 1 sends the needle to the current telemetry value, and
        /// below 1 parks it at 0. Nothing happens if the pivot is missing or Key1On has no reading.
        /// </summary>
        private void CheckKeyState()
        {
            float value;
            if (_descriptor.ArticulationPositionNormNeedle.Pivot &&
                _telemetryService.TryGetValue(TelemetryId.Key1On, out value))
            {
                if (value >= 1)
                {
                    if (_descriptor.ArticulationPositionNormNeedle.Pivot)
                    {
                        SetArtPositionNeedle(NeedleValueFor(TelemetryId.ArticulationPositionNorm));
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_descriptor.ArticulationPositionNormNeedle.Pivot))
                    {
                        SetArtPositionNeedle(0.0f);
                    }
                }
            }
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            // Unsubscribes first, so this handler runs at most once even if the service raises
            // readiness again.
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            SetUserVehicleHelper();
        }

        /// <summary>
        /// The lambda captures value, so each coroutine's target stays fixed for its whole run.
        /// </summary>
        private void SetArtPositionNeedle(float value)
        {
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
            {
                coroutineService.StartCoroutine(this,
                    SimulatedRotation(_descriptor.ArticulationPositionNormNeedle, () => { return value; }));
            }
            else
            {
                coroutineService.StartCoroutine(this,
                    SimulatedReverseRotation(_descriptor.ArticulationPositionNormNeedle, () => { return value; }));
            }
        }

        /// <summary>
        /// Stores the new key state, which CheckValues also uses to gate polling.
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState)
        {
            KeyState = keyState;
            if (KeyState >= 1)
            {
                if (_descriptor.ArticulationPositionNormNeedle.Pivot)
                {
                    SetArtPositionNeedle(NeedleValueFor(TelemetryId.ArticulationPositionNorm));
                }
            }
            else
            {
                if (_descriptor.ArticulationPositionNormNeedle.Pivot)
                {
                    SetArtPositionNeedle(0.0f);
                }
            }
        }

        /// <summary>
        /// Reacts only when the reading differs from _artPosValue. That cache starts at 0, so a
        /// first reading of exactly 0 is not applied here.
        /// </summary>
        private void CheckValues()
        {
            float value;

            if (_descriptor.ArticulationPositionNormNeedle.Pivot && KeyState >= 1 &&
                _telemetryService.TryGetValue(TelemetryId.ArticulationPositionNorm, out value) &&
                _artPosValue != value)
            {
                _artPosValue = value;
                SetArtPositionNeedle(NeedleValueFor(TelemetryId.ArticulationPositionNorm));
            }
        }

        /// <summary>
        /// Lerps from the pivot's current z angle toward the target each frame until they are
        /// within 0.1 degrees. Mathf.Lerp clamps its factor to 0..1; with a factor of 0.1 per
        /// frame, going from 0 toward 90 gives 9 and then 17.1, so the needle slows as it nears the
        /// target.
        /// </summary>
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle,
            Func<float> value)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Uses the same easing as SimulatedReverseRotation, but the start angle, the target and
        /// every step go through KeepAngleInBounds. Comparison and interpolation therefore use that
        /// method's angle range instead of the 0..360 range that localEulerAngles reports.
        /// </summary>
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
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

        /// <summary>
        /// Polling is skipped until the vehicle info has been applied.
        /// </summary>
        protected override void Update()
        {
            if (!Initialized)
            {
                return;
            }

            base.Update();
            CheckValues();
        }
    }
}
