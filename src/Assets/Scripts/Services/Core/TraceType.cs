namespace TellaDor.Services
{
    /// <summary>The error codes of a service's failure (ServiceInitializationFailed): how serious it is.</summary>
    public static class TraceType
    {
        public const int ERROR = 3;
        public const int FATAL = 4;
    }
}
