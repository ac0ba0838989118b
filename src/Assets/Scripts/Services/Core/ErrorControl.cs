namespace TellaDor.Services
{
    /// <summary>The group codes of the services' failures that have their own.</summary>
    public static class ErrorControl
    {
        public const int ERR_MINIMAP_SERVICE_NETWORK_ID = 48;
    }
}
