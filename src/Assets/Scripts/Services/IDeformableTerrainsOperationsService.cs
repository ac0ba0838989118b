using System;
using System.Collections.Generic;
using TellaDor.Services.DeformableTerrains;

namespace TellaDor.Services
{
    /// <summary>The operations on the scene's deformable terrains: the cargo that the machines move in the scenery (ditches, piles...).</summary>
    public interface IDeformableTerrainsOperationsService : ISceneService
    {
        ISceneryCargoManager GetSceneryCargoManager();

        List<AGXUnity.Model.DeformableTerrain> GetDeformableTerrains();

        /// <summary>The load of the trainee's machine.</summary>
        VehicleDynamics.ILoadManager GetUserLoadManager();

        /// <summary>Takes away all the soil particles of the deformable terrains.</summary>
        void ClearAllParticlesFromDeformableTerrain();

        /// <summary>The pool of the traffic's cargo dumpers is ready.</summary>
        event Action IsVehiclePoolReady;

        event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        /// <summary>The replay changed the soil particles.</summary>
        event EventHandler<ParticlesData> Replay_ParticlesModify;

        /// <summary>A cargo dumper of the traffic's pool on that lane.</summary>
        TSTrafficAI SpawnCargoDumper(int laneindex);

        void DisableDumper(object sender);

        void NotifyTileModified(int zoneid, int tileindex);

        /// <summary>Sends the tile's heights to the other simulators.</summary>
        void NetNotifyMeshTileModified(int zoneid, int tileindex);

        void ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData);

        void ApplyReplayMessageDataToParticles(ParticlesData data);

        void RestoreTerrainInitialStatus();

        void ResetParticlesData();

        void ParticlesPause(bool enable);

        void RegisterTerrain(AGXUnity.Model.DeformableTerrain terrain);

        void UnregisterTerrain(AGXUnity.Model.DeformableTerrain terrain);

        void RegisterTerrainModifier(TerrainModifier modifier);

        void UnregisterTerrainModifier(TerrainModifier modifier);
    }
}
