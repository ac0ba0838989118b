/*
 * Holds an error code constant for the minimap service's network ID.
 */
namespace TellaDor.Services
{
    public static class ErrorControl
    {
        public const int ERR_MINIMAP_SERVICE_NETWORK_ID = 48;
    }
}
