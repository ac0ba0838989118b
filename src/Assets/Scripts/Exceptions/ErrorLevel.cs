/*
 * Two severity constants: WARNING is 1 and ERROR is 2.
 */
namespace TellaDor.Exceptions
{
    public static class ErrorLevel
    {
        public const int WARNING = 1;
        public const int ERROR = 2;
    }
}
