/*
 * Initialization error codes; holds the one for a service initialized twice.
 */
namespace TellaDor.Services
{
    public static class ServiceInitializationError
    {
        public const int ALREADY_INITIALIZED = 2;
    }
}
