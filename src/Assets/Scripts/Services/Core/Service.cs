namespace TellaDor.Services
{
    /// <summary>The codes with which a service reports that it failed (OnServiceFailed): its group and its error.</summary>
    public static class Service
    {
        public static class Error
        {
            /// <summary>No error beyond the group's.</summary>
            public const int NONE = 0;

            /// <summary>Another instance of the service is initialized already.</summary>
            public const int DUPLICATED_SERVICE = ServiceErrorCode.AlreadyExisting;
        }
    }
}
