/*
 * Error type constants; holds the one for an uninitialized service.
 */
namespace TellaDor.Services
{
    public static class ErrorType
    {
        public const int SERVICE_NOT_INITIALIZED = 19;
    }
}
