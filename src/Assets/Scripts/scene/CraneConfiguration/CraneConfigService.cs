/*
 * Prepares the crane for an exercise according to the simulator mode. In simulation mode it finds
 * the crane descriptor, control component, engine and hook controller on the main vehicle, wires
 * them to each other, and hands the hook controller to the CraneCargoManager on this GameObject.
 * In instructor mode it strips the joint and rigidbodies from the remote vehicle's graphic. The
 * two mode checks are independent, and the service reports ready whichever of them ran.
 * FinalizeInScene disposes the cargo manager.
 */
using UnityEngine;
using TellaDor.ObjectManagement;
using Zenject;
using VehicleDynamics;
using TellaDor.SimulatorModes;

namespace TellaDor.Services.CraneConfiguration
{
    public class CraneConfigService : MonoService, ICraneConfigService
    {
        [Inject] ISimulatorModes _simMode;
        [Inject] IVehicleService _vehicleService;
        CraneCargoManager _craneCargoManager;

        #region Getters

        public CraneCargoManager CraneCargoManager => _craneCargoManager;

        /// <summary>
        /// The control component, hook controller and engine are assigned only in simulation mode;
        /// in instructor mode they stay null.
        /// </summary>
        public ICraneControlComponent CraneControlComponent => _craneControlComponent;

        public IHookCargoController HookCargoController => _hookCargoController;

        public IEngine Engine => _engine;

        #endregion

        private ICraneControlComponent _craneControlComponent;
        private IHookCargoController _hookCargoController;
        IEngine _engine;

        #region ISceneService Implementation
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Taken from this GameObject before either mode branch, so the simulation path and
            // FinalizeInScene both use this one instance.
            _craneCargoManager = GetComponent<CraneCargoManager>();

            if (_simMode.IsSimulationMode())
            {
                InitializeCraneControllerSim();
            }

            if (_simMode.IsInstructorMode())
            {
                InitializeCraneControllerPi();
            }
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        void InitializeCraneControllerSim()
        {
            var _craneDescriptor = _vehicleService.MainVehicle.Model3D.GetComponentInChildren<CraneDescriptor>();


            _craneControlComponent = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICraneControlComponent>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _hookCargoController = _vehicleService.MainVehicle.GetComponentInVehicle<IHookCargoController>();

            // Initialize needs all four pieces, so the control component is left uninitialized if
            // any lookup returned null.
            if (_craneControlComponent != null && _craneDescriptor != null && _engine != null && _hookCargoController != null)
            {
                _craneControlComponent.Initialize(_craneDescriptor, _engine, _hookCargoController);
            }

            // Runs independently of the check above, because the hook controller needs only the
            // descriptor. The hook controller is initialized before the cargo manager receives it.
            if (_hookCargoController != null && _craneDescriptor != null)
            {
                _hookCargoController.Initialize(_craneDescriptor);
                _craneCargoManager.Initialize(_hookCargoController);
            }
        }

        void InitializeCraneControllerPi()
        {
            // Only the first ConfigurableJoint found under the graphic vehicle is destroyed, but
            // every Rigidbody is; Unity's Destroy takes effect at the end of the frame.
            Destroy(_vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<ConfigurableJoint>());

            foreach (var rigidBody in _vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentsInChildren<Rigidbody>())
            {
                Destroy(rigidBody);
            }
        }

        public void FinalizeInScene()
        {
            CraneCargoManager.Dispose();
        }

        public void OnExerciseEndInScene()
        {
        }
        #endregion
    }
}
