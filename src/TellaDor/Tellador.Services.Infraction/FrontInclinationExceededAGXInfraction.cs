/*
 * Raises a front-inclination infraction when the main vehicle's pitch magnitude reaches a
 * threshold, then ignores pitch until a cooldown ends. Injection stores the vehicle service and
 * disables the component. Init must run afterwards to fetch the inclinometer from the main vehicle
 * and enable Update. The infringing flag stays true for the whole cooldown, so IsInfringing
 * reports the last infraction during that window.
 */
using System;
using Zenject;

using VehicleDynamics;

using System.Collections;

using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public class FrontInclinationExceededAGXInfraction : InfractionMonobehaviour
    {
        // Infraction Configurable Values
        public float CooldownTimeInSeconds = 5f;
        /// <summary>
        /// This is compared against the absolute pitch, so tilting either way counts: with 20, a
        /// pitch of -21 gives 21 &gt;= 20 and fires, while 19.9 does not.
        /// </summary>
        public float FrontInclinationThreshold = 20f;
        
        // Internal Values
        private bool _isCooldown = false;
        private bool _isInfringing = false;

        // Services
        private IInclinometer _inclinometer;
        private DumperDrivetrain _dumperDriveTrainController;
        private IVehicleService _vehicleService;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;

            enabled = false;
        }

        public override void Init()
        {
            // Get Components from Main Vehicle
            _dumperDriveTrainController = _vehicleService.MainVehicle.GetComponentInVehicle<DumperDrivetrain>();
            _inclinometer = _vehicleService.MainVehicle.GetComponentInVehicle<IInclinometer>();

            // Activate this class
            enabled = true;

            _initialized = true;
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;

            // This is a real-time wait, so the delay still runs when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);

            _isInfringing = false;
            _isCooldown = false;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        } 

        void Update()
        {
            // If we are not initialized we return
            if (!_initialized)
            {
                return;
            }

            // If we are waiting, we skip this update
            if (_isCooldown)
            {
                return;
            }

            // We check for Inclination Exceeded
            if (Math.Abs(_inclinometer.Pitching) >= FrontInclinationThreshold)
            {
                // We fire the event
                _isInfringing = true;
                FireInfractionEvent();

                // We start the cooldown Timer
                StartCoroutine(StartCoolDownTimer());
            }
        }

        public override void Dispose()
        {
            // Stops a pending cooldown so it cannot resume after disposal.
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
