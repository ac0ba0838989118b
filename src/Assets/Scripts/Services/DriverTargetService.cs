namespace TellaDor.Services
{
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
