/*
 * Service error codes: NONE is 0, and a duplicated service takes ServiceErrorCode.AlreadyExisting.
 */
namespace TellaDor.Services
{
    public static class Service
    {
        public static class Error
        {
            public const int NONE = 0;

            public const int DUPLICATED_SERVICE = ServiceErrorCode.AlreadyExisting;
        }
    }
}
