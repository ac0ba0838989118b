namespace VehicleDynamics {
    /// <summary>
    /// The engine of a crane: the operator sets its throttle and its rabbit (fast) mode.
    /// </summary>
    public interface ICraneEngineComponent : IEngine
    {
        void UpdateThrottle(float inputValue);
        void UpdateRabbitMode(bool isRabbit);
    }
}
