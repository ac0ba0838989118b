using TellaDor.Services;

/// <summary>The scenery's vegetation: its density and distances, the snow on it, the cameras that draw it.</summary>
public interface IVegetationService : ISceneService
{
}
