/*
 * Trace severity constants for error traces and fatal traces.
 */
namespace TellaDor.Services
{
    public static class TraceType
    {
        public const int ERROR = 3;
        public const int FATAL = 4;
    }
}
