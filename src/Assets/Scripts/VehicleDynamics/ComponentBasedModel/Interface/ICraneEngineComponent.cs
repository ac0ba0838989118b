/*
 * An IEngine that also takes a throttle input and a rabbit-mode flag.
 */
namespace VehicleDynamics {
    public interface ICraneEngineComponent : IEngine
    {
        void UpdateThrottle(float inputValue);
        void UpdateRabbitMode(bool isRabbit);
    }
}
