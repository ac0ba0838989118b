namespace TellaDor.Vehicles
{
    /// <summary>
    /// A behaviour of a user vehicle, run by its UserVehicleBehaviourManager: it starts by itself, then with the
    /// dependencies of the other behaviours, runs every frame and physics step, and is disposed of with the vehicle.
    /// </summary>
    public interface IUserVehicleBehaviour
    {
        void InitMyself();
        void InitWithDependencies();
        void OnUpdate();
        void OnFixedUpdate();
        void Dispose();
    }
}
