/*
 * Empty marker interface; implementing it adds no members.
 */
namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentEvent
    {
    }
}
