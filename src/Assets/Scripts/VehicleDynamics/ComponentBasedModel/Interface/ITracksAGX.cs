/*
 * Sets track direction and clutch for each side and holds the normalized forward and sideways
 * inputs.
 */
namespace VehicleDynamics
{
    public interface ITracksAGX
    {
        void SetTracksDirectionAndClutch(float leftValue, float rightValue);
        float LeftTrackInput { get; }
        float RightTrackInput { get; }
        float NormalizedForwardsInput { get; set; }
        float NormalizedSidewaysInput { get; set; }
    } 
}
