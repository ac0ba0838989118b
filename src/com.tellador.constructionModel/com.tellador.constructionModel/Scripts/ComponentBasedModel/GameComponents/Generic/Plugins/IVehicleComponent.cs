namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A machine component driven by the Vehicle that holds it: Init, then InjectDependencies with the vehicle as
    /// container, then InitWithDependencies; OnUpdate and OnFixedUpdate every frame; OnStartSpawn and OnFinishSpawn
    /// around a respawn; Shutdown when the vehicle goes away.
    /// </summary>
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
