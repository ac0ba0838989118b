namespace TellaDor.Services
{
    /// <summary>The group codes with which a service reports that it failed (OnServiceFailed).</summary>
    public static class ServiceError
    {
        public const int ERROR_SERVICE_INITIALIZATION = 1;
    }
}
