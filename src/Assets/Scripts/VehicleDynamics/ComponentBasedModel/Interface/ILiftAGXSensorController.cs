/*
 * Exposes the lifter displacement, wheel rotation readings and the wheel mode as an integer.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    public interface ILiftAGXSensorController
    {
        float LifterTotalDisplacement();
        float WheelTotalEuler();
        float MotionWheelCurrentAngle();
        int FLWheelMode();
    }
}
