/*
 * Integer exception type constants for solution and scene setup problems.
 */
namespace TellaDor.Services
{
    public static class ExceptionType
    {
        public const int SOLUTION = 1;
        public const int SCENE_SETUP = 2;
    }
}
