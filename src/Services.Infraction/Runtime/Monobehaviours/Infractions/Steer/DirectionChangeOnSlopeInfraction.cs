/*
 * Raises an infraction when the vehicle's heading turns more than MaxTurnAngle degrees while it is
 * on a slope steeper than SlopeDegrees, measured as the absolute inclinometer pitch. When the
 * slope begins, Update records the model's yaw as a reference and starts the CheckInfraction
 * coroutine. The coroutine compares the yaw at each end of frame until the slope ends or an
 * infraction fires. A fire starts a realtime cooldown that blocks new checks. Reaching level
 * ground clears both the cooldown and infringing flags at once, so the next slope starts a fresh
 * check.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
    public class DirectionChangeOnSlopeInfraction : InfractionMonobehaviour
    {
        public float SlopeDegrees = 5f;
        public float MaxTurnAngle = 30f;
        public float CooldownTimeInSeconds = 5f;

        private IVehicleService _vehicleService;
        private WaitForEndOfFrame _waitEndOfFrame;

        private bool _isInfringing;
        private bool _isCoolingDown;
        private bool _isChecking;

        private IInclinometer _inclinometer;
        private ISteer _steer;
        private GameObject _vehicleModel;

        private float _initialCheckRotation;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The component stays disabled until Init has resolved the inclinometer, steer and
            // model.
            this.enabled = false;
        }

        public override void Init()
        {
            IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
            _vehicleModel = _vehicleService.MainVehicle.Model3D;
            _inclinometer = vehicle.GetInteriorComponent<IInclinometer>();
            _steer = vehicle.GetInteriorComponent<ISteer>();
            _waitEndOfFrame = new WaitForEndOfFrame();
            this.enabled = true;
            _initialized = true;
        }

        private IEnumerator CheckInfraction()
        {
            _isChecking = true;

            // The loop ends on the first infraction or when the slope ends. Either way,
            // _isChecking is cleared and Update decides what happens next.
            while (!_isInfringing && Mathf.Abs(_inclinometer.Pitching) > SlopeDegrees)
            {
                yield return _waitEndOfFrame;
                // DeltaAngle handles wrap-around. From 350° to 20° the difference is 30°, which is
                // not above 30. From 350° to 25° it is 35°, which fires.
                if (Mathf.Abs(Mathf.DeltaAngle(_initialCheckRotation, _vehicleModel.transform.rotation.eulerAngles.y)) > MaxTurnAngle)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    StartCoroutine(StartCoolingDown());
                }
            }

            _isChecking = false;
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
            if (_isChecking)
            {
                // While a check is running, its reference heading must not be replaced.
                return;
            }
            if (Mathf.Abs(_inclinometer.Pitching) > SlopeDegrees)
            {
                // After a fire, no new reference heading is taken until the cooldown ends. The
                // next check then measures from the heading at that moment.
                if (_isCoolingDown)
                {
                    return;
                }
                _initialCheckRotation = _vehicleModel.transform.rotation.eulerAngles.y;
                StartCoroutine(CheckInfraction());
            }
            else
            {
                // These flags are cleared on level ground even if the cooldown coroutine is still
                // waiting. That coroutine clears them again when it finishes.
                _isCoolingDown = false;
                _isInfringing = false;
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }
    }
}
