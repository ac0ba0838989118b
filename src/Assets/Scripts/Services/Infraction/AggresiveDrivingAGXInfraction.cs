/*
 * Raises an aggressive-driving infraction when the main vehicle's longitudinal or lateral
 * acceleration goes above its per-vehicle thresholds while the vehicle is faster than a minimum
 * speed. Construct disables the component, and Init later resolves the vehicle's static info,
 * rigidbody and accelerometer before enabling it. Each frame, Update reads absolute accelerations
 * and starts a CheckInfraction coroutine when speed allows. That coroutine fires the event and
 * starts StartCoolingDown. The cooldown keeps _isInfringing true, which IsInfringing reports,
 * until the real-time delay ends.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class AggresiveDrivingAGXInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Counted with WaitForSecondsRealtime, so Time.timeScale does not stretch or shrink the
        /// cooldown.
        /// </summary>
        public float CooldownTimeInSeconds = 5f;
        /// <summary>
        /// Compared in km/h against SpeedInKilometersPerHour; a speed equal to it does not count.
        /// </summary>
        public float MinSpeedThreshold = 5f;
        private IStaticInfo _staticInfo;
        private IVehicleService _vehicleService;
        private IVehicleRigidbody _vehicleRigidbody;
        private WaitForEndOfFrame _waitEndOfFrame;
        private AccelerometerAGX _accelerometerAGX;
        private bool _isInfringing;
        private bool _isCoolingDown;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // Keeps Update from running before Init has resolved the vehicle components; Update
            // also checks _initialized.
            this.enabled = false;
        }

        public override void Init()
        {
            IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
            _staticInfo = vehicle.GetInteriorComponent<IStaticInfo>();
            _vehicleRigidbody = vehicle.GetInteriorComponent<IVehicleRigidbody>();
            _accelerometerAGX = vehicle.GetInteriorComponent<AccelerometerAGX>();
            // One cached instance is reused by every yield, so no object is allocated per frame.
            _waitEndOfFrame = new WaitForEndOfFrame();
            this.enabled = true;
            _initialized = true;
        }

        private IEnumerator CheckInfraction(float longAccAGX, float latAccAGX)
        {
            // Stops once an infraction is flagged or the speed falls to the threshold or below.
            while (!_isInfringing && _vehicleRigidbody.SpeedInKilometersPerHour() > MinSpeedThreshold)
            {
                yield return _waitEndOfFrame;

                // The values were captured when the coroutine started. The threshold's x limits
                // longitudinal acceleration (the accelerometer's z), and its z limits lateral
                // acceleration (the accelerometer's x). For example, with limits x=3 and z=4, a
                // long value of 3.5 fires even when the lateral value is 2.
                if (longAccAGX > _staticInfo.MaxAccelerationInfractionThreshold.x ||
                    latAccAGX > _staticInfo.MaxAccelerationInfractionThreshold.z)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    // Until the cooldown ends, _isInfringing stays true, so the loops exit and
                    // IsInfringing keeps reporting the infraction.
                    StartCoroutine(StartCoolingDown());
                }
            }
        }

        private IEnumerator StartCoolingDown()
        {
            _isCoolingDown = true;
            yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
            _isCoolingDown = false;
            _isInfringing = false;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // Absolute values let braking and accelerating, and left and right turns, count the
            // same way.
            float longAccAGX = Mathf.Abs(_accelerometerAGX.Acceleration.z);
            float latAccAGX = Mathf.Abs(_accelerometerAGX.Acceleration.x);

            // While cooling down, no new checks start, so one aggressive manoeuvre yields one
            // event per cooldown period.
            if (_isCoolingDown)
            {
                return;
            }

            if (_vehicleRigidbody.SpeedInKilometersPerHour() > MinSpeedThreshold)
            {
                StartCoroutine(CheckInfraction(longAccAGX, latAccAGX));
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }
    }
}
