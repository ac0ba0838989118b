/*
 * The property setter and RearCamera both take the rear camera flag.
 */
namespace VehicleDynamics
{
    public interface IRearCamera {
        bool IsRearCamera { get; set; }

        void RearCamera(bool rcamera);
    }
}
