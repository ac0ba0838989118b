/*
 * Flags cargo dumped from too high. On each unload it casts two rays straight down from the
 * dumper's rear raycast point. It fires when a surface on the chosen layers lies within the long
 * range but not within the short one. Init needs the main vehicle's cargo containers and dumper
 * descriptor plus the deformable-terrains service. It then hooks cargo changes and attaches to the
 * unload event, either now or once that service is ready, which is also when the layer mask is
 * built. After firing, a latch skips further unloads until a container goes from empty to loaded.
 */
using TellaDor.Core.Interfaces;
using Telecabina;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class UnloadingCargoFromHighAGXInfraction : InfractionMonobehaviour
    {
        // Raycast Values
        Vector3 raycastDirection = Vector3.down;

        /// <summary>
        /// Beyond this distance no surface is found and the unload is not judged.
        /// </summary>
        [SerializeField]
        public float VehicleRaycastDistance = 20f;
        /// <summary>
        /// A surface within this distance counts as a low enough drop.
        /// </summary>
        [SerializeField]
        public float UnloadRaycastDistance = 4.75f;
        /// <summary>
        /// These are Unity layer indices from 0 to 31. C# masks the shift count, so 32 would set
        /// layer 0.
        /// </summary>
        [SerializeField]
        public int[] LayerIDs = new int[] { 19 };

        // Internal Values
        private bool _isCooldown = false;
        private bool _isInfringing = false;

        //Services
        private IVehicleService _vehicleService;
        private IDeformableTerrainsOperationsService _deformableTerrainsService;
        protected ISceneryCargoManager _sceneryCargoManager;
        protected VehicleCargoContainer[] vehicleContainers;

        private LayerMask layersToHit;

        private Vector3 raycastOrigin;
        private RaycastHit raycastHit;

        private LoadableDumperDescriptor _loadableDumperDescriptor; 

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
            _loadableDumperDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<LoadableDumperDescriptor>();

            if (_deformableTerrainsService == null || _loadableDumperDescriptor == null || vehicleContainers == null || vehicleContainers.Length == 0)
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

        private void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
        {
            if (prevCargo == 0f && newCargo > 0f)
            {
                _isCooldown = false;
                _isInfringing = false;
            }
        }

        private void OnDeformableTerrainsServiceReady(IService service)
        {
            _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            SubscribeToUnloadOperations();
        }

        private void SubscribeToUnloadOperations()
        {
            _sceneryCargoManager = _deformableTerrainsService.GetSceneryCargoManager();
            _sceneryCargoManager.OnUnloaded += OnUnloaded;
            // The mask is built once here, so editing LayerIDs later has no effect.
            layersToHit = FillLayerMask(LayerIDs);
            enabled = true;
            _initialized = true;
        }

        private void OnUnloaded(float addedCargo, UnloadZoneContainer unloadZoneContainer)
        {
            // This latch is set by a fired infraction and cleared only when cargo goes from empty
            // to loaded, not by time.
            if (_isCooldown)
                return;

            raycastOrigin = _loadableDumperDescriptor.raycastBackDumperPosition.position;

			bool vehicleHit = Physics.Raycast(raycastOrigin, raycastDirection, out raycastHit, VehicleRaycastDistance, layersToHit);

			// The short ray is skipped when the long ray missed. Example: a surface 6 units down
			// hits the 20-unit ray but not the 4.75-unit one, so it fires. At 3 units both rays
			// hit, and at 25 neither does.
			bool groundHit = vehicleHit && Physics.Raycast(raycastOrigin, raycastDirection, out raycastHit, UnloadRaycastDistance, layersToHit);

            if (vehicleHit && !groundHit)
            {
                _isInfringing = true;
                _isCooldown = true;

                FireInfractionEvent();
            }
        }

        private LayerMask FillLayerMask(int[] layerIDs)
        {
            // Sets one bit per id: {19} gives 1 << 19 = 524288.
            LayerMask layerMask = 0;
            foreach (int layerID in layerIDs)
                layerMask |= (1 << layerID);
            return layerMask;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            // Detaches in whatever state Init left things. Unsubscribing a handler that was never
            // added does nothing.
            if (_deformableTerrainsService != null)
                _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            if (_sceneryCargoManager != null)
                _sceneryCargoManager.OnUnloaded -= OnUnloaded;

            if (ObjectUtil.IsNotNull(vehicleContainers))
            {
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
