namespace TellaDor.Exceptions
{
    /// <summary>How bad an error that a service reports is (the error code of OnServiceFailed).</summary>
    public static class ErrorLevel
    {
        public const int WARNING = 1;
        public const int ERROR = 2;
    }
}
