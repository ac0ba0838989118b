/*
 * Lists six movement values, numbered 0 to 5.
 */
namespace VehicleDynamics
{
    public enum Movement
    {
        UP = 0,
        DOWN = 1,
        L = 2,
        R = 3,
        PITCH_UP = 4,
        PITCH_DOWN = 5
    }
}
