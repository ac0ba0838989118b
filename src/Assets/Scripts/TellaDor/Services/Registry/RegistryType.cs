/*
 * Registries an identity can join; Replay is the only one.
 */
namespace TellaDor.Services.Registry
{
    public enum RegistryType
    {
        Replay
    }
}
