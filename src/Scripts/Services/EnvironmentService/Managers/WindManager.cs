/*
 * Activates the WIND modifier whenever the wind intensity is not NONE; wind direction plays no
 * part.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class WindManager : ModifiersManager
    {
        public WindManager() : base(EnvironmentParams.TModifiers.WIND)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentIntensityWind != EnvironmentParams.TIntensity.NONE;
        }
    }
}
