/*
 * Flags an unload made after the excavator's raw swing value has dropped by more than a limit
 * since it last took on cargo. Init hooks every cargo container on the main vehicle so the swing
 * is recorded on each load. It then attaches to the scenery cargo manager's unload event, either
 * at once or when the deformable-terrains service reports ready. Each unload compares the current
 * swing with the recorded one. The infraction fires at most once per load cycle and is re-armed
 * when a container goes from empty to loaded. Dispose detaches every handler it may have attached.
 */
using TellaDor.Core.Interfaces;
using Telecabina;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class TurnedRightOnUnloadAGXInfraction : InfractionMonobehaviour
    {
        [SerializeField]
        public float SwingAngleToInfractionLimit = 30f;

        // Internal Values
        private bool _isInfringing = false;

        //Services
        private IVehicleService _vehicleService;
        private IDeformableTerrainsOperationsService _deformableTerrainsService;
        protected ISceneryCargoManager _sceneryCargoManager;
        VehicleCargoContainer[] vehicleContainers;
        IExcavatorAGX iExcavatorAGX;

        float lastSwingOnLoad;

        [Inject]
        private void Resolve(IVehicleService vehicleService,
            [InjectOptional] IDeformableTerrainsOperationsService deformableTerrainsService)
        {
            enabled = false;
            _initialized = false;
            _vehicleService = vehicleService;
            _deformableTerrainsService = deformableTerrainsService;
        }

        public override void Init()
        {
            vehicleContainers = _vehicleService.MainVehicle.GetComponentsInVehicle<VehicleCargoContainer>();
            iExcavatorAGX = _vehicleService.MainVehicle.GetComponentInVehicle<IExcavatorAGX>();

            // If any dependency is missing, nothing is hooked and the component stays disabled, so
            // the infraction never fires.
            if (_deformableTerrainsService == null || iExcavatorAGX == null || vehicleContainers == null || vehicleContainers.Length == 0)
                return;

            foreach (var container in vehicleContainers)
            {
                container.OnCargoVariation += OnShovelCargoVariation;
            }

            if (_deformableTerrainsService.IsServiceReady)
                SubscribeToUnloadOperations();
            else
                _deformableTerrainsService.OnServiceReady += OnDeformableTerrainsServiceReady;
        }

        private void OnDeformableTerrainsServiceReady(IService service)
        {
            // Detaching first makes this handler run only once.
            _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            SubscribeToUnloadOperations();
        }

        private void SubscribeToUnloadOperations()
        {
            _sceneryCargoManager = _deformableTerrainsService.GetSceneryCargoManager();
            _sceneryCargoManager.OnUnloaded += OnUnloaded;
            enabled = true;
            _initialized = true;
        }


        private void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
        {
            // Every increase overwrites this value, so it keeps the swing at the last cargo gain.
            if (newCargo > prevCargo)
                lastSwingOnLoad = iExcavatorAGX.RawSwingValue;

            if(prevCargo == 0f && newCargo > 0f)
            {
                _isInfringing = false;
            }
        }

        private void OnUnloaded(float addedCargo, UnloadZoneContainer unloadZoneContainer)
        {
            // Example with limit 30: after loading at swing 10, unloading at -25 gives 10 - 30 =
            // -20 > -25 and fires, while unloading at -15 does not.
            if(!_isInfringing)
                if (lastSwingOnLoad - SwingAngleToInfractionLimit > iExcavatorAGX.RawSwingValue)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            // The null checks cover an Init that returned early or a terrain service that never
            // became ready. Removing a handler that was never added is a no-op.
            if (_deformableTerrainsService != null)
                _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            if (_sceneryCargoManager != null)
                _sceneryCargoManager.OnUnloaded -= OnUnloaded;

            if (ObjectUtil.IsNotNull(vehicleContainers)) {
                foreach (VehicleCargoContainer vehicleContainer in vehicleContainers)
                {
                    vehicleContainer.OnCargoVariation -= OnShovelCargoVariation;
                }
            }

            StopAllCoroutines();
            base.Dispose();
        }
    }
}
