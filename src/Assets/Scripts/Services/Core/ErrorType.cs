namespace TellaDor.Services
{
    /// <summary>The group codes of a camera service's failure (ServiceInitializationFailed).</summary>
    public static class ErrorType
    {
        public const int SERVICE_NOT_INITIALIZED = 19;
    }
}
