/*
 * EnvironmentService subclass that adds or overrides nothing.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class DebugEnvironmentService : EnvironmentService
    {
    }
}
