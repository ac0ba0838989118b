namespace TellaDor.Services
{
    /// <summary>The error codes with which a service reports why it failed (OnServiceFailed).</summary>
    public enum ExceptionCode
    {
        ALREADY_INITIALIZED = 1
    }
}
