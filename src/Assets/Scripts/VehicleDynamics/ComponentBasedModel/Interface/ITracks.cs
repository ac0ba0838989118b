/*
 * Drives the left and right tracks and reports whether they are moving. Speed rates and blocking
 * are each passed together with the object that requests them.
 */
namespace VehicleDynamics {
    public interface ITracks
    {
        bool IsBlocked { get; }
        bool AreTracksMoving();
        float LeftTrack { get; }
        float RightTrack { get; }
        void SetSpeedRate(object identity, float rate);
        void SetLeftTrackInput(float input);
        void SetRightTrackInput(float input);
        void SetBlocked(object blocker, bool isBlocked);
    }
}
