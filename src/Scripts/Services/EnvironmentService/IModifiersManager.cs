/*
 * Decides from a configuration whether its TModifiers kind is active.
 */
namespace TellaDor.Services.EnvironmentService
{
    public interface IModifiersManager
    {
        EnvironmentParams.TModifiers ModifierType { get; }

        bool IsActive(EnvironmentConfigurationParams configuration);
    }
}
