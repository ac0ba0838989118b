namespace TellaDor.Services
{
    /// <summary>The error codes that a service gives when its initialization fails (OnServiceFailed).</summary>
    public static class ServiceErrorCode
    {
        /// <summary>Another instance of the service is initialized already.</summary>
        public const int AlreadyExisting = 1;
    }
}
