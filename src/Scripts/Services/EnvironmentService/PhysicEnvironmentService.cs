using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The grounds' physics under the environment: the ground materials' manager, made by its factory, takes every
    /// configuration of the environment and sets the grip that it leaves on the scene's grounds.
    /// </summary>
    public class PhysicEnvironmentService : MonoService, IPhysicEnvironmentService
    {
        public class GroundFactory : PlaceholderFactory<VehicleDynamics.ExtendedGroundMaterialManager>
        {
        }

        [Inject] private IEnvironmentService _environmentService;
        [InjectOptional] private GroundFactory _groundFactory;

        private VehicleDynamics.ExtendedGroundMaterialManager _groundManager;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public float GripFactor => _groundManager == null ? 1f : _groundManager.GripFactor;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _groundManager = CreateGroundManager();
            _environmentService.OnEnvConfiguration += _groundManager.Apply;
            _groundManager.Apply(_environmentService.EnvironmentConfig);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        protected virtual VehicleDynamics.ExtendedGroundMaterialManager CreateGroundManager()
        {
            return _groundFactory.Create();
        }

        public void ChangePhysicsMaterialsWhenSceneLoadedFromBundle()
        {
            _groundManager.Apply(_environmentService.EnvironmentConfig);
        }

        public void FinalizeInScene()
        {
            _environmentService.OnEnvConfiguration -= _groundManager.Apply;
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
