/*
 * Lifecycle contract for vehicle components. It covers init and shutdown, dependency injection
 * followed by a post-injection init, per-frame and fixed updates, and spawn start and finish
 * hooks.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface IVehicleComponent
    {
        void Init();
        void Shutdown();
        void InjectDependencies(IContainer container);
        void InitWithDependencies();
        void OnUpdate();
        void OnFixedUpdate();
        void OnStartSpawn();
        void OnFinishSpawn();
    }
}
