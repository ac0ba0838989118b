/*
 * Switches a backhoe between wheel-loader and excavator operation in the AGX-based model once its
 * services are ready. Zenject calls Resolve to hand over the services. InjectDependencies looks up
 * the shovel descriptor, both arm controllers and the shovel manager, and subscribes to the
 * readiness events. The two event handlers set the flags that together make up Initialized.
 * SetBackhoeMode then clears any shovel load, toggles the arm modes and the front stabilizer,
 * swaps the active shovel, and sets the platform's pitch and roll inversion.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics
{
    public class BackhoeLoaderModeComponent : BaseVehicleComponent, IBackhoeLoaderMode
    {
        public enum BackhoeModeType{init,front,back}
        
        private IDeformableTerrainsOperationsService _deformableTerrainsService;
        private IVehicleService _vehicleService;
        
        /// <summary>
        /// Called by Zenject; the terrain service is optional and may arrive as null.
        /// </summary>
        [Inject]
        private void Resolve(
            [InjectOptional]IDeformableTerrainsOperationsService deformableTerrainsService,
            IVehicleService vehicleService)
        {
            _deformableTerrainsService = deformableTerrainsService;
            _vehicleService = vehicleService;
        }
        
        private bool deformableTerrainInit = false;
        private bool vehicleServiceInit = false;
        private bool Initialized => vehicleServiceInit && deformableTerrainInit;
        
        /// <summary>
        /// Uses _vehicleService, so it relies on Resolve having run first.
        /// </summary>
        public override void InjectDependencies(IContainer container)
        {
            var terrainContainer = container.GetVehicleComponent<AlgoryxRigidBodies> ();
            _shovelDescriptor = terrainContainer.gameObject.GetComponent<ShovelDescriptor>();
        
            _wheelLoader = container.GetVehicleComponent<IWheelLoaderAGX>();
            _excavator = container.GetVehicleComponent<IExcavatorAGX>();
            _shovelManager = container.GetVehicleComponent<ShovelManager>();
            
            _vehicleService.OnServiceReady += OnVehicleServiceReady;
            // Without a terrain service there is nothing to wait for, so its ready flag is set at
            // once.
            if (_deformableTerrainsService != null)
                _deformableTerrainsService.OnServiceReady += OnDeformableTerrainsServiceReady;
            else
                deformableTerrainInit = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            // Unsubscribes first so the handler runs at most once; the platform is looked up only
            // after the service reports ready.
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            _platform = _vehicleService.MainVehicle.GetComponentInVehicle<BaseForcefeedbackHardwareConnection>();
            vehicleServiceInit = true;
        }
        
        private void OnDeformableTerrainsServiceReady(IService service)
        {
            _deformableTerrainsService.OnServiceReady -= OnDeformableTerrainsServiceReady;
            deformableTerrainInit = true;
        }
        
        /// <summary>
        /// Starts as init, the enum's first member, so the first call with front or back always
        /// applies.
        /// </summary>
        private BackhoeModeType _backhoeMode;
        private IWheelLoaderAGX _wheelLoader;
        private IExcavatorAGX _excavator;
        private ShovelDescriptor _shovelDescriptor;
        private ShovelManager _shovelManager;
        private BaseForcefeedbackHardwareConnection _platform;

        [SerializeField] private ShovelLoadParameters _frontParameters;
        [SerializeField] private ShovelLoadParameters _backParameters;
        [SerializeField] private GameObject _frontShovelStabilizer;
        
        public BackhoeModeType BackhoeMode => _backhoeMode;

        public void SetBackhoeMode (BackhoeModeType mode)
        {
            // Calls made before both services report ready are dropped, not queued.
            if (!Initialized) return;
            
            if (_backhoeMode != mode) {
                // Any load left in the shovel is discarded on every mode change. Passing init also
                // clears the load, takes the default branch and stores init.
                if (_shovelManager.GetCurrentNumOfParticles() > 0)
                {
                    _deformableTerrainsService?.ClearAllParticlesFromDeformableTerrain();
                    _shovelManager.ResetContent();
                } 
                switch (mode) {
                case BackhoeModeType.front:
                    _wheelLoader.WheelLoaderModeEnabled = true;
                    _excavator.ExcavatorModeEnabled = false;
                    _frontShovelStabilizer.SetActive (false);
                    SwitchShovel(0);
                    _platform.InvertPitch = false;
                    _platform.InvertRoll = false;
                    break;
                case BackhoeModeType.back:
                    _wheelLoader.WheelLoaderModeEnabled = false;
                    _excavator.ExcavatorModeEnabled = true;
                    _frontShovelStabilizer.SetActive (true);
                    SwitchShovel(1);
                    _platform.InvertPitch = true;
                    _platform.InvertRoll = true;
                    break;
                default:
                    break;
                }
                _backhoeMode = mode;
            }
        }

        /// <summary>
        /// Enables the detector and terrain shovel at activeIndex and disables those of the other
        /// entry. Mathf.Abs(activeIndex - 1) maps 0 to 1 and 1 to 0, so only indices 0 and 1 work,
        /// and the descriptor needs at least two shovels.
        /// </summary>
        private void SwitchShovel(int activeIndex)
        {
            _shovelDescriptor.shovels[activeIndex].detector.enabled = true;
            _shovelDescriptor.shovels[Mathf.Abs(activeIndex - 1)].detector.enabled = false;
            _shovelDescriptor.shovels[activeIndex].deformableTerrainShovel.enabled = true;
            _shovelDescriptor.shovels[Mathf.Abs(activeIndex - 1)].deformableTerrainShovel.enabled = false;
            _shovelManager.SetDetectorAndParameters(_shovelDescriptor.shovels[activeIndex]);
        }
    }
}
