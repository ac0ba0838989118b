namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The settings asset of the aquaplaning modifier: water on the asphalt that the tyres float on.</summary>
    public class AquaplaningModifier : ModifierEnvironment
    {
        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.AQUAPLANING;
    }
}
