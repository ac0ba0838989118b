/*
 * Raises an infraction when the vehicle moves faster than 5 km/h with its rotary light off.
 * Construct disables the component and stores the data bus. Init caches the rigidbody, creates an
 * edge filter, subscribes one handler to two data-bus keys and re-enables Update. The handler
 * stores the light state in _light, Update combines it with speed into _infraction, and the
 * filter's OnHigh event fires the infraction.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Maths;

namespace TellaDor.Services.Infraction
{
    public class RotaryLightsInfraction : InfractionMonobehaviour
    {
        #region Public Fields

        #endregion Public Fields

        #region Private Fields

        private IDataBusService _databus;
        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedRotary;
        private IVehicleRigidbody _vehicleRigidbody;
        /// <summary>
        /// _light is written by the data-bus handler and read by Update; _infraction holds the last
        /// sample fed to the filter.
        /// </summary>
        private bool _infraction, _light;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Construct(IVehicleService vehicleService, IDataBusService databus)
        {
            _vehicleService = vehicleService;
            enabled = false;
            _databus = databus;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedRotary = new FilteredSignalEdge(0, 0);
            // Both keys share the RotaryLights handler, so _light reflects whichever key changed
            // last; a true on one followed by a false on the other leaves it false.
            _databus.SubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
            _databus.SubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);
            enabled = true;
            _initialized = true;

            _flankedRotary.OnHigh += OnRotaryLights;
        }

        private void OnRotaryLights()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            // Speed is taken as absolute, so reversing at 6 km/h with the light off counts the
            // same as driving forward.
            _infraction = !_light && Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > 5;
            _flankedRotary.Update(_infraction);
        }

        private void RotaryLights(DataBusObject dataBusObject)
        {
            // The bus value must be a boxed bool; any other type makes the cast throw
            // InvalidCastException.
            _light = (bool)dataBusObject.Value;
        }

        public override bool IsInfringing()
        {

            var res = _flankedRotary != null ? _flankedRotary.RawSignal : false;
            return res;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _databus.UnsubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
                _databus.UnsubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
