/*
 * A modifier asset, identified by the TModifiers kind it implements.
 */
namespace TellaDor.Services.EnvironmentService
{
    public interface IModifierEnvironment
    {
        EnvironmentParams.TModifiers ModifierType { get; }
    }
}
