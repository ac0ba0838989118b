/*
 * Flags the engine running while the chosen lights are off. Injection picks the beam or front work
 * light bus key from lightsType. Init subscribes to that key and to EngineRunning. Update then
 * feeds the combined state into an edge filter whose OnHigh fires the infraction.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class NoLightsWhileEngineOnInfraction : InfractionMonobehaviour
    {
        // Beam lights = Faros altos
        // Work lights = Faros de trabajo

        public enum LightsType
        {
            BeamLights,
            WorkLights
        }

        public LightsType lightsType;
        private DataBusKey busKey;
        private IDataBusService _databus;
        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedLights;
        private bool _infraction;
        private bool _light;
        private bool _engineOn;

        [Inject]
        private void Construct(IVehicleService vehicleService, IDataBusService databus)
        {
            _vehicleService = vehicleService;
            enabled = false;
            _databus = databus;

            // The key is chosen once here, so lightsType needs its inspector value before
            // injection.
            busKey = (lightsType == LightsType.BeamLights) ? DataBusKey.BeamLights : DataBusKey.FrontWorkLights;
        }

        public override void Init()
        {
            _flankedLights = new FilteredSignalEdge(1, 5);

            _databus.SubscribeOnChangeValue(busKey, Lights);
            _databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, EngineOn);

            enabled = true;
            _initialized = true;
            _flankedLights.OnHigh += OnLights;
        }

        private void OnLights()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;
            // Example: engine on with lights off gives true; turning the lights on or the engine
            // off drops it. Both flags start false until the bus reports.
            _infraction = !_light && _engineOn;

            _flankedLights.Update(_infraction);
        }

        private void Lights(DataBusObject dataBusObject)
        {
            // Values on both bus keys must be boxed bool, or the cast throws.
            _light = (bool)dataBusObject.Value;
        }

        private void EngineOn(DataBusObject dataBusObject)
        {
            _engineOn = (bool)dataBusObject.Value;
        }

        public override bool IsInfringing()
        {
            return _flankedLights != null && _flankedLights.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _databus.UnsubscribeOnChangeValue(busKey, Lights);
                _databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, EngineOn);
            }

            base.Dispose();
        }
    }
}
