/*
 * Adds no members to ISceneService, so implementers follow only the scene service contract.
 */
namespace TellaDor.Services
{
    public interface ISpawnOnDemandService : ISceneService
    {
    }
}
