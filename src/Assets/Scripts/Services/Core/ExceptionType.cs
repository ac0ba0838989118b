namespace TellaDor.Services
{
    /// <summary>The group codes of a service's failure (ServiceInitializationFailed): where the error lies.</summary>
    public static class ExceptionType
    {
        public const int SOLUTION = 1;
        public const int SCENE_SETUP = 2;
    }
}
