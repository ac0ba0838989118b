/*
 * Flags driving a dumper downhill steeply at speed in a gear at or above a limit. It uses the same
 * timing as the front-brake check. Update accumulates unscaled time while gear, grade and speed
 * conditions hold, resets the timer when any fails or the grade is not negative, and after
 * TimeToInfractionInSeconds raises the event and starts a realtime cooldown. Components are found
 * with GetComponentInVehicle.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.Infraction
{

    public class HavingGearHigherInDownhillDumperInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Continuous unscaled seconds of the condition needed before an event.
        /// </summary>
        public float TimeToInfractionInSeconds = 3.0f;

        /// <summary>
        /// Realtime seconds during which checking pauses and _isInfringing stays set after an
        /// event.
        /// </summary>
        public float CooldownTimeInSeconds = 5.0f;

        public float SpeedLimit = 3f;

        public float GradeLimit = 5f;

        /// <summary>
        /// Inclusive: with 4, gear 4 already counts as too high and gear 3 does not.
        /// </summary>
        public int GearLimit = 4;

        private bool _isCooldown;

        private bool _isInfringing;

        private float _currentInfractionTime;

        private IInclinometer _inclinometer;

        private ISensorController _sensorController;

        private IVehicleService _vehicleService;

        private IGearbox _iGearbox;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            enabled = false;
        }

        public override void Init()
        {
            _inclinometer = _vehicleService.MainVehicle.GetComponentInVehicle<IInclinometer>();
            _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();
            _iGearbox = _vehicleService.MainVehicle.GetComponentInVehicle<IGearbox>();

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

            // Mathf.Sign returns 1 for 0, so only strictly negative grades reach the gear test.
            if (Mathf.Sign(grade) != -1)
            {
                _currentInfractionTime = 0f;
                return;
            }

            // For example, gear 4, grade -5 and speed 3 km/h all sit exactly on their limits and
            // qualify; held for 3 unscaled seconds, they raise the event.
            if (_iGearbox.Gear() >= GearLimit && Mathf.Abs(grade) >= GradeLimit && _sensorController.SpeedInKmPerHour >= SpeedLimit)
            {
                _currentInfractionTime += Time.unscaledDeltaTime;
                if (_currentInfractionTime >= TimeToInfractionInSeconds)
                {
                    // Reset so counting restarts from zero after the cooldown.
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
            // Stops a pending cooldown so it does not change the flags after disposal.
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
