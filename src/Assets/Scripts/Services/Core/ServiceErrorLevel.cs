/*
 * Service error severity levels, as integer constants; holds the error level.
 */
namespace TellaDor.Services
{
    public static class ServiceErrorLevel
    {
        public const int ERROR = 1;
    }
}
