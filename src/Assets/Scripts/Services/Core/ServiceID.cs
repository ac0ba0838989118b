namespace TellaDor.Services
{
    /// <summary>The group codes that a service gives when its initialization fails (OnServiceFailed).</summary>
    public static class ServiceID
    {
        public const int Vegetation = 10;
    }
}
