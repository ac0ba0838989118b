/*
 * A component that switches between RabbitTurtleControl modes and reports whether rabbit mode is
 * active.
 */
namespace VehicleDynamics {
    public interface IRabbitTurtleComponent
    {
        void SetMode(RabbitTurtleControl.Mode newMode);
        bool IsRabbitModeActive { get; }
    }
}
