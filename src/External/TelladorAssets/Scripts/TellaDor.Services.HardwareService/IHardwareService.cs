namespace TellaDor.Services.HardwareService
{
    /// <summary>The hardware of this installation: its configuration (HardwareConfig.xml) and the steering wheel it has.</summary>
    public interface IHardwareService
    {
        HardwareConfig HardwareConfig { get; }

        /// <summary>The name of the steering wheel device ("default" when the configuration names none).</summary>
        string SteeringWheelName { get; }
    }
}
