namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The time of day, always applied.</summary>
    public class DaytimeManager : ModifiersManager
    {
        public DaytimeManager() : base(EnvironmentParams.TModifiers.DAYTIME)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return true;
        }
    }
}
