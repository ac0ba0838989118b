/*
 * Marker interface for a scene service that adds no members of its own.
 */
using TellaDor.Services;

public interface IVegetationService : ISceneService
{
}
