/*
 * Raises an infraction when the vehicle exceeds 40 km/h on a downhill at least GradeLimit steep
 * for TimeToInfractionInSeconds. Construct disables the component, and Init fetches the
 * inclinometer and speed sensor and enables it. Update adds unscaled frame time while both
 * conditions hold and resets it otherwise. On reaching the threshold it fires once, sets
 * _isInfringing and starts a cooldown coroutine. During the cooldown Update returns early; when it
 * ends, the flag clears and timing starts afresh.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SpeedHigherThan40KMHInDownhillInfraction : InfractionMonobehaviour
    {
        #region Public Fields

        public float TimeToInfractionInSeconds = 3.0f;
        public float CooldownTimeInSeconds = 5.0f;
        public float GradeLimit = 5.0f;

        #endregion Public Fields

        #region Private Fields

        private bool _isCooldown = false;
        private bool _isInfringing = false;
        private float _currentInfractionTime = 0.0f;
        private IInclinometer _inclinometer;
        private VehicleDynamics.Sensor.ISensorController _sensorController;
        private IVehicleService _vehicleService;
        /// <summary>
        /// Private and not serialized, so unlike the other thresholds it cannot be tuned from the
        /// inspector.
        /// </summary>
        private float SpeedLimit = 40;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            enabled = false;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _inclinometer = _vehicleService.MainVehicle.GetComponentInVehicle<IInclinometer>();
            _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleDynamics.Sensor.ISensorController>();
            enabled = true;
            _initialized = true;
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;
            // Real-time wait, consistent with the unscaled delta used to accumulate the infraction
            // time.
            yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
            _isInfringing = false;
            _isCooldown = false;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            if (_isCooldown)
            {
                return;
            }

            var grade = _inclinometer.Grade;

            // A zero grade gives a sign of 1, so only a negative grade keeps the timer running.
            if (Mathf.Sign(grade) != -1)
            {
                _currentInfractionTime = 0.0f;
                return;
            }

            // Example: a grade of -5 at 45 km/h qualifies because the grade limit is inclusive;
            // exactly 40 km/h does not.
            if (Mathf.Abs(grade) >= GradeLimit && _sensorController.SpeedInKmPerHour > SpeedLimit)
            {
                _currentInfractionTime += Time.unscaledDeltaTime;

                if (_currentInfractionTime >= TimeToInfractionInSeconds)
                {
                    // Resetting here means the next infraction after the cooldown again needs a
                    // full three seconds.
                    _currentInfractionTime = 0.0f;
                    _isInfringing = true;
                    FireInfractionEvent();

                    StartCoroutine(StartCoolDownTimer());
                }
            }
            else
            {
                _currentInfractionTime = 0.0f;
            }
        }

        public override void Dispose()
        {
            StopAllCoroutines();
            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
