namespace TellaDor.Services
{
    /// <summary>The operations on the scene's deformable terrains: the cargo that the machines move in the scenery (ditches, piles...).</summary>
    public interface IDeformableTerrainsOperationsService : ISceneService
    {
        ISceneryCargoManager GetSceneryCargoManager();

        /// <summary>Takes away all the soil particles of the deformable terrains.</summary>
        void ClearAllParticlesFromDeformableTerrain();
    }
}
