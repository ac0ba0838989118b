/*
 * Supplies a grip factor for vehicle physics from a ground material manager built at scene init.
 * The manager applies the environment's current configuration at once and again on every
 * OnEnvConfiguration. Until the manager exists, GripFactor is 1. FinalizeInScene detaches it from
 * the environment events.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class PhysicEnvironmentService : MonoService, IPhysicEnvironmentService
    {
        public class GroundFactory : PlaceholderFactory<VehicleDynamics.ExtendedGroundMaterialManager>
        {
        }

        [Inject] private IEnvironmentService _environmentService;
        /// <summary>
        /// Optional because CreateGroundManager is virtual: a subclass can build the manager
        /// without this factory.
        /// </summary>
        [InjectOptional] private GroundFactory _groundFactory;

        private VehicleDynamics.ExtendedGroundMaterialManager _groundManager;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public float GripFactor => _groundManager == null ? 1f : _groundManager.GripFactor;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _groundManager = CreateGroundManager();
            // The manager subscribes first and then applies the current configuration, so it
            // matches the environment without waiting for a change.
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
            int colliders = 0;
            // Enables every collider that FindObjectsOfType returns, including ones already
            // enabled, and counts them. The configuration is then applied again if a manager
            // exists.
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                collider.enabled = true;
                colliders++;
            }
            Debug.Log("[PhysicEnvironmentService] " + colliders + " colliders take the scenery's physics");
            _groundManager?.Apply(_environmentService.EnvironmentConfig);
        }

        public void FinalizeInScene()
        {
            // The manager is detached only if InitializeInScene created it.
            if (_groundManager != null)
            {
                _environmentService.OnEnvConfiguration -= _groundManager.Apply;
            }
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
