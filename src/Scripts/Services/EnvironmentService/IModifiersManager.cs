namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Decides when its modifier applies, from the environment's configuration.</summary>
    public interface IModifiersManager
    {
        EnvironmentParams.TModifiers ModifierType { get; }

        bool IsActive(EnvironmentConfigurationParams configuration);
    }
}
