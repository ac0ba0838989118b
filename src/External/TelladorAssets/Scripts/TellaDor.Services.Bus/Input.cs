/*
 * Aliases RewiredActions ids under bus-specific names; being const, the values are compiled into
 * each caller.
 */
namespace TellaDor.Services.Bus
{
    public static class Input
    {
        public const int SteerInput = RewiredActions.Vehicle_Wheel;
        public const int TorqueInput = RewiredActions.Vehicle_Throttle;
        public const int BreakInput = RewiredActions.Vehicle_Brake;
        public const int HornInput = RewiredActions.Vehicle_Horn;
        public const int AnalogBrakeLightKey = RewiredActions.Machinery_HandAccelerator;
    }
}
