namespace VehicleDynamics
{
    /// <summary>
    /// This is implemented by anything that can produce braking torque on a vehicle.
    /// This interface is meant to allow the brake system, or magnetic brake system, to be able to
    /// increase the braking torque along with the retarder.
    /// This lets us use the magnetic brake to lower the max speed of the vehicle whenever it's engaged.
    /// </summary>
    public interface IRetarder
    {
        /// <summary>
        /// The torque limits are settable so other brake systems can raise them, as the summary
        /// above says; HasSettings stays read-only.
        /// </summary>
        bool HasSettings { get; }
        float MaxTorque { get; set; }
        float PeakTorque { get; set; }
    }

    public interface IRetarderController
    {
        int RealRetarderLevel { get; }
    }
}
