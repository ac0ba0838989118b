/*
 * Read-only view of one wheel: collider name, ground contact, spin, ground material, tire slip and
 * load.
 */
namespace VehicleDynamics.Components
{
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
