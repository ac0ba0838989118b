namespace TellaDor.Services.Registry
{
    /// <summary>The registries that a game object of the scene takes part in.</summary>
    public enum RegistryType
    {
        Replay
    }
}
