/*
 * Contract giving the hardware configuration and the steering wheel's name.
 */
namespace TellaDor.Services.HardwareService
{
    public interface IHardwareService
    {
        HardwareConfig HardwareConfig { get; }

        string SteeringWheelName { get; }
    }
}
