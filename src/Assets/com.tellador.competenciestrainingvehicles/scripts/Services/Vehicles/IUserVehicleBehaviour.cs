/*
 * Per-vehicle behaviour with two-stage initialization, update and fixed-update ticks, and
 * disposal.
 */
namespace TellaDor.Vehicles
{
    public interface IUserVehicleBehaviour
    {
        void InitMyself();
        void InitWithDependencies();
        void OnUpdate();
        void OnFixedUpdate();
        void Dispose();
    }
}
