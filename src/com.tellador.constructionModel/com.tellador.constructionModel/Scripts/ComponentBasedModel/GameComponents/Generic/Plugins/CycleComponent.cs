/*
 * Base class for the cycle-recording vehicle components. Zenject first injects the scene services
 * into protected fields. InjectDependencies then fetches the vehicle's sensor controller and
 * subscribes the horn button, the end-of-truck button and any infraction to virtual handlers that
 * subclasses override. Shutdown removes the same three subscriptions.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.WorkFlow;
using UnityEngine;
using VehicleDynamics.Sensor;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class CycleComponent : BaseVehicleComponent
    {
        protected IInputService _inputService;
        protected IDeformableTerrainsOperationsService _deformableTerrainsService;
        protected ISceneryCargoManager _sceneryCargoManager;
        protected IGUIService _guiService;
        protected ITrafficService _trafficService;
        protected TellaDor.SimulatorModes.ISimulatorModes _simulatorModes;
        protected IWorkflowService _workflowService;
        protected IVehicleService _vehicleService;
        protected IInfractionService _infractionService;
        protected VehicleDynamics.Sensor.ISensorController _sensorController;
        protected const int HornInputAction = 33;
        protected const int EndOfTruck = 601;

        /// <summary>
        /// Zenject calls this before InjectDependencies, which needs the input and infraction
        /// services stored here; the terrain service is optional and may stay null.
        /// </summary>
        [Inject]
        private void Resolve(
            IInputService inputService,
            [InjectOptional] IDeformableTerrainsOperationsService deformableTerrainsService,
            IGUIService guiService, 
            ITrafficService trafficService,
            IInfractionService infractionService,
            TellaDor.SimulatorModes.ISimulatorModes simulatorModes,
            IWorkflowService workflowService,
            IVehicleService vehicleService)
        {
            _inputService = inputService;
            _deformableTerrainsService = deformableTerrainsService;
            _guiService = guiService;
            _trafficService = trafficService;
            _infractionService = infractionService;
            _simulatorModes = simulatorModes;
            _workflowService = workflowService;
            _vehicleService = vehicleService;
        }

        public virtual void OnInfraction(InfractionEventData data)
        {
        }
        
        /// <summary>
        /// The crane and dumper components call this first, so the sensor controller and
        /// subscriptions are in place before their own lookups.
        /// </summary>
        public override void InjectDependencies(IContainer container)
        {
            _sensorController = container.GetVehicleComponent<VehicleDynamics.Sensor.ISensorController>();
            _inputService.SubscribeButtonPressed(OnClaxonPressed, HornInputAction);
            _inputService.SubscribeButtonPressed(OnEndOfTruckPressed, EndOfTruck);
            _infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        public override void Shutdown()
        {
            // Unsubscribes with the same handlers and action ids used in InjectDependencies, so
            // each pair must stay matched for removal to work.
            _inputService?.UnsubscribeButtonPressed(OnClaxonPressed, HornInputAction);
            _inputService?.UnsubscribeButtonPressed(OnEndOfTruckPressed, EndOfTruck);
            _infractionService.UnSubscribeAnyInfraction(OnInfraction);
        }



        /// <summary>
        /// Both button handlers are empty here; DumperCycleComponent uses the horn to start loading
        /// the dumper.
        /// </summary>
        protected virtual void OnClaxonPressed(InputEventData obj)
        {
        }
        
        protected virtual void OnEndOfTruckPressed(InputEventData obj)
        {
           
        }
    }
}
