/*
 * Implements ISimFleetService with no members of its own.
 */
namespace TellaDor.Services
{
    public class SimFleetService : ISimFleetService
    {
    }
}
