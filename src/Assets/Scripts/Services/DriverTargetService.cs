namespace TellaDor.Services
{
    /// <summary>The driver's targets of the exercise (speed, pedals): the keys of the dials and pedals that show a target.</summary>
    public class DriverTargetService
    {
        public enum TargetKey
        {
            Speedometer,
            Accelerator,
            Clutch,
            Brake,
        }
    }
}
