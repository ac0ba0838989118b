namespace TellaDor.Services
{
    /// <summary>A target that the driver has to keep a dial or a pedal at (DriverTargetService.TargetKey).</summary>
    public interface ITargetValue
    {
    }
}
