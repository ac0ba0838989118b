namespace TellaDor.Services
{
    /// <summary>The group codes with which a scene service reports why its initialization failed (OnServiceFailed).</summary>
    public static class ServiceInitializationError
    {
        public const int ALREADY_INITIALIZED = 2;
    }
}
