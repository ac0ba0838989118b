/*
 * Adds kickout for the boom and the bucket: a button flag, saving a position, and activating
 * either the top-or-floating mode or the bottom mode.
 */
namespace VehicleDynamics
{
    public interface IWheelLoaderXE : IWheelLoaderAGX
    {
        void SetKickoutBoomButtonActive(bool value);
        void SaveKickoutBoomPos();
        void ActivateKickoutBoomTopOrFloatingMode();
        void ActivateKickoutBoomBottomMode();

        void SetKickoutBucketButtonActive(bool value);
        void SaveKickoutBucketPos();
        void ActivateKickoutBucketTopOrFloatingMode();
        void ActivateKickoutBucketBottomMode();
    }
}
