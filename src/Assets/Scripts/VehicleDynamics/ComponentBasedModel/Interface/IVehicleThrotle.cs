/*
 * A throttle with a normalized value, an integer reading, and blocking keyed to an object with a
 * forced release.
 */
namespace VehicleDynamics {
    public interface IVehicleThrotle
    {
        void SetThrotleInput(float ratio);
        float NormalizedThrotle { get; set; }
        bool IsBlocked { get; }

        void Block(object obj);
        void Unblock(object obj);

        void ForceUnblock();

        int GetThrotle();
    }
}
