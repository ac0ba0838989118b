/*
 * Raises a dumper brake-temperature infraction once the brake oil temperature has stayed above
 * MinimumAllowableTemperature for TimeToInfractionInSeconds in a row. Update adds unscaled frame
 * time while the temperature is above the limit and resets the count to zero as soon as it falls
 * back. When the count reaches the limit, the event fires once and a realtime cooldown coroutine
 * runs. Until that cooldown ends, Update skips all checks and IsInfringing reports true. Counting
 * then starts again from zero.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Used to caused an infraction when the driver lets the temperatura T2 be 124º (Value by lesson's scenery specification) for more than 10 seconds. 
    /// </summary>
    public class BrakesTemperatureT2ExceedDumperInfraction : InfractionMonobehaviour
    {
        public float CooldownTimeInSeconds = 6f;
        public float TimeToInfractionInSeconds = 10f;
        public float MinimumAllowableTemperature = 124f;
        private float _currentInfractionTime;
        private bool _isCooldown = false;
        private bool _isInfringing = false;
        private IDumperBrakes _dumperBrakes;
        private IVehicleService _vehicleService;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The component stays disabled until Init has resolved the brakes, so Update cannot
            // read a null _dumperBrakes.
            this.enabled = false;
        }

        public override void Init()
        {
            _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
            enabled = true;
            _initialized = true;
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;

            // Realtime wait, so the cooldown runs even when Time.timeScale is 0.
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

            // The comparison is strict. At exactly 124 the timer resets, and at 124.1 it counts.
            if (_dumperBrakes.BrakeOilTemp <= MinimumAllowableTemperature)
            {
                _currentInfractionTime = 0f;
                return;
            }

            // Unscaled time keeps the timer independent of time scale. For example, 60 frames of
            // about 0.167 s each reach 10 s, and the infraction fires on that frame.
            _currentInfractionTime += Time.unscaledDeltaTime;
            if (_currentInfractionTime >= TimeToInfractionInSeconds)
            {
                // The counter is reset before firing, so after the cooldown a fresh 10 s of
                // overheating is needed to fire again.
                _currentInfractionTime = 0f;
                _isInfringing = true;
                FireInfractionEvent();
                StartCoroutine(StartCoolDownTimer());
            }
        }

        public override void Dispose()
        {
            // Stops a pending cooldown so it cannot flip the flags after disposal.
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
