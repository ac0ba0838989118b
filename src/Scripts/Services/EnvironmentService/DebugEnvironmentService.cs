namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment of a debug or fake scenery (the SCENARIO's DebugEnvironment): it takes the exercise's values and
    /// tells its listeners, with no sky, post-processing, shadows or modifiers bound to it.
    /// </summary>
    public class DebugEnvironmentService : EnvironmentService
    {
    }
}
