/*
 * Service error codes; holds the one for a service that already exists.
 */
namespace TellaDor.Services
{
    public static class ServiceErrorCode
    {
        public const int AlreadyExisting = 1;
    }
}
