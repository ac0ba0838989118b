/*
 * Flags keeping the front brakes on while a dumper goes downhill steeply at speed. Each frame,
 * Update accumulates unscaled time while grade, speed and brake conditions all hold, and resets
 * the timer as soon as any fails or the grade is not negative. After TimeToInfractionInSeconds it
 * raises the event, sets the flag and starts a realtime cooldown that pauses checking. Components
 * are found with GetComponentInVehicle rather than from the dynamics interior.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.Infraction
{

    public class FrontBrakesActiveInDownhillDumperInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Continuous seconds of the condition needed before an event, measured in unscaled time.
        /// </summary>
        public float TimeToInfractionInSeconds = 3.0f;

        /// <summary>
        /// Realtime seconds during which checking pauses and _isInfringing stays set after an
        /// event.
        /// </summary>
        public float CooldownTimeInSeconds = 5.0f;

        /// <summary>
        /// Minimum speed in km/h from the sensor controller, inclusive.
        /// </summary>
        public float SpeedLimit = 3f;

        /// <summary>
        /// Minimum magnitude of the negative grade, inclusive; a grade of -5 qualifies with the
        /// default.
        /// </summary>
        public float GradeLimit = 5f;

        private bool _isCooldown;

        private bool _isInfringing;

        private float _currentInfractionTime;

        private IInclinometer _inclinometer;

        private IDumperBrakes _dumperBrakes;

        private IVehicleService _vehicleService;

        private ISensorController _sensorController;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            enabled = false;
        }

        public override void Init()
        {
            _inclinometer = _vehicleService.MainVehicle.GetComponentInVehicle<IInclinometer>();
            _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
            _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();

            enabled = true;
            _initialized = true;
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;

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

            // During the cooldown the timer neither grows nor resets.
            if (_isCooldown)
                return;

            var grade = _inclinometer.Grade;

            // Unity's Mathf.Sign returns 1 for 0, so a flat road counts as not downhill and resets
            // the timer; only negative grades go on.
            if (Mathf.Sign(grade) != -1)
            {
                _currentInfractionTime = 0f;
                return;
            }

            // For example, grade -6, speed 4 km/h and front brakes on for 3 unscaled seconds raise
            // the event; easing the brakes at 2.9 seconds resets the count to 0.
            if (Mathf.Abs(grade) >= GradeLimit && _sensorController.SpeedInKmPerHour >= SpeedLimit && _dumperBrakes.FrontBrakesOn)
            {
                // Unscaled time keeps the threshold independent of Time.timeScale.
                _currentInfractionTime += Time.unscaledDeltaTime;
                if (_currentInfractionTime >= TimeToInfractionInSeconds)
                {
                    // Reset so the next count starts from zero once the cooldown ends.
                    _currentInfractionTime = 0f;

                    _isInfringing = true;
                    FireInfractionEvent();
                    StartCoroutine(StartCoolDownTimer());
                }
            }
            else
            {
                _currentInfractionTime = 0f;
            }
        }

        public override void Dispose()
        {
            // Stops a pending cooldown so it does not touch the flags after disposal.
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
