/*
 * Flags driving above 2 km/h with the chosen lights off, and cargo starting to load while they are
 * on. Injection picks the data-bus key for beam or front work lights from _lightsType. Init
 * subscribes to that key and to CargoInVehicle, whose handlers cache the light state and track
 * load changes. Update combines both cases into one signal for an edge filter. That filter's
 * OnHigh fires the infraction and clears the load flag.
 */
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class NoLightsWhileDrivingInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Beam lights = Faros altos
        /// Work lights = Faros de trabajo
        /// </summary>
        public enum LightsType
        {
            BeamLights,
            WorkLights
        }
        public LightsType _lightsType;
        private DataBusKey _lightsBusKey;
        private DataBusKey _dumperloadBusKey;
        private IDataBusService _databus;
        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedLights;
        private IVehicleRigidbody _vehicleRigidbody;

        private bool _infraction;
        private bool _light;
        private bool _LightsDuringLoad;
        private float _dumperLoad;
        private float _previousDumperLoad;
        
        [Inject]
        private void Construct(IVehicleService vehicleService, IDataBusService databus)
        {
            _vehicleService = vehicleService;
            enabled = false;
            _LightsDuringLoad = false;
            _dumperLoad = 0;
            _previousDumperLoad = 0;
            _databus = databus;
            // _lightsType must already hold its inspector value when injection runs, since the key
            // is fixed here and not recomputed.
            _lightsBusKey = ( _lightsType == LightsType.BeamLights ) ? DataBusKey.BeamLights : DataBusKey.FrontWorkLights;
            _dumperloadBusKey = DataBusKey.CargoInVehicle;
        }

        public override void Init()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedLights = new FilteredSignalEdge(0f, 0f);
            _databus.SubscribeOnChangeValue(_lightsBusKey, Lights);
            _databus.SubscribeOnChangeValue(_dumperloadBusKey, DumperLoadOnChange);

            enabled = true;
            _initialized = true;
            _flankedLights.OnHigh += OnLights;
        }

        private void OnLights()
        {
            FireInfractionEvent();
            // Clearing the flag lets the signal fall on the next frame when the lights are on, so
            // each new load can raise another edge.
            _LightsDuringLoad = false;
        }

        private void Update()
        {
            if (!_initialized)
                return;
            // && binds tighter than ||, so this reads as (lights off and faster than 2 km/h) or a
            // pending load-with-lights flag.
            _infraction = (!_light && (_vehicleRigidbody.SpeedInKilometersPerHour() > 2) || _LightsDuringLoad);

            _flankedLights.Update(_infraction);
        }

        private void Lights(DataBusObject dataBusObject)
        {
            // Bus values must be a boxed bool here and a boxed float in DumperLoadOnChange; the
            // unboxing casts throw otherwise.
            _light = (bool)dataBusObject.Value;
        }
        
        private void DumperLoadOnChange(DataBusObject dataBusObject)
        {
            _previousDumperLoad = _dumperLoad;

            _dumperLoad = (float)dataBusObject.Value;

            // Example: with the lights on, a load going from 0 to 3.5 sets the flag. A change from
            // 3.5 to 5 does not, since only a rise from exactly 0 counts.
            if (_light && _previousDumperLoad == 0f && _dumperLoad > 0f)
            {
                _LightsDuringLoad = true;
            }
            _previousDumperLoad = _dumperLoad;
        }

        public override bool IsInfringing()
        {
            return _flankedLights != null && _flankedLights.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _databus.UnsubscribeOnChangeValue(_lightsBusKey, Lights);
                _databus.UnsubscribeOnChangeValue(_dumperloadBusKey, DumperLoadOnChange);
            }
            base.Dispose();
        }

    }

}
