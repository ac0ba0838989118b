/*
 * Service error constants; holds the code for a failed service initialization.
 */
namespace TellaDor.Services
{
    public static class ServiceError
    {
        public const int ERROR_SERVICE_INITIALIZATION = 1;
    }
}
