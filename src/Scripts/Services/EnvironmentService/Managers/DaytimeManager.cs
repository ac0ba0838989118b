/*
 * Always active, so the DAYTIME modifier is applied whenever the setting holds one.
 */
namespace TellaDor.Services.EnvironmentService
{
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
