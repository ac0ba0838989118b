namespace TellaDor.Services
{
    /// <summary>How bad the failure is that a service reports (OnServiceFailed's error code).</summary>
    public static class ServiceErrorLevel
    {
        public const int ERROR = 1;
    }
}
