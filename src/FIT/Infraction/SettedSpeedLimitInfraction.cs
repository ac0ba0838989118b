/*
 * Raises an infraction whenever the main vehicle's absolute speed exceeds a limit chosen from the
 * vehicle's static information. Init only registers OnVehicleReady with the vehicle service. That
 * callback reads the rigidbody, resolves the limit, creates an edge filter whose OnHigh event
 * fires the infraction, and enables the component. Update then compares speed with the limit each
 * frame.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SettedSpeedLimitInfraction : InfractionMonobehaviour
    {
        #region Private Fields

        /// <summary>
        /// Serialized, but overwritten in OnVehicleReady, so any inspector value lasts only until
        /// the vehicle is ready.
        /// </summary>
        [SerializeField]
        private int speedLimit;

        private IVehicleService vehicleService;
        private IVehicleRigidbody vehicleRigidbody;
        private FilteredSignalEdge flankedSettedSpeedLimit;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            // The component stays disabled until OnVehicleReady, so Update is not called before
            // the rigidbody and filter exist.
            enabled = false;
            this.vehicleService = vehicleService;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            var component = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IStaticInfo>();
            // A vehicle-specific limit of zero means none is set; for example, 0 falls back to the
            // settings limit while 60 is used as is.
            if (component != null && component.MaxSpeedInfractionLimit != 0)
            {
                speedLimit = component.MaxSpeedInfractionLimit;
            }
            else
            {
                speedLimit = vehicleService.StaticInfo.MotorVehicle.SerializedSettings.SpeedLimit;
            }
            flankedSettedSpeedLimit = new FilteredSignalEdge(0.1f, 0.1f);
            flankedSettedSpeedLimit.OnHigh += OnSettedSpeedLimitDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnSettedSpeedLimitDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // The int limit is compared as a float; 80.4 km/h exceeds a limit of 80, and -85
            // counts as 85.
            bool collisionDetected = Mathf.Abs(vehicleRigidbody.SpeedInKilometersPerHour()) > speedLimit;

            flankedSettedSpeedLimit.Update(collisionDetected);
        }

        public override bool IsInfringing()
        {
            return flankedSettedSpeedLimit != null ? flankedSettedSpeedLimit.RawSignal : false;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
