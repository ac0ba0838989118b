namespace VehicleDynamics.Components
{
    /// <summary>
    /// The state of one wheel of the machine, whatever its physics (Vehicle Physics Pro or AGX).
    /// </summary>
    public interface IWheelState
    {
        string wheelColName { get; }
        bool grounded { get; }
        float angularVelocity { get; }
        VehiclePhysics.GroundMaterial groundMaterial { get; }
        float combinedTireSlip { get; }
        float normalizedload { get; }
    }
}
