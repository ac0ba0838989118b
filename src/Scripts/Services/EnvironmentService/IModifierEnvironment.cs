namespace TellaDor.Services.EnvironmentService
{
    /// <summary>A modifier that the environment applies (rain, snow, fog, oil on the asphalt...).</summary>
    public interface IModifierEnvironment
    {
        EnvironmentParams.TModifiers ModifierType { get; }
    }
}
