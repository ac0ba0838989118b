/*
 * Scene service for deformable terrain. It gives access to the scenery cargo manager, the
 * registered AGX terrains and the user's load manager, and it registers terrains and terrain
 * modifiers. It clears, pauses and resets particles, reports tile changes locally and over the
 * network, applies replay data, and spawns and disables dumpers. Events report when the vehicle
 * pool is ready, when a terrain tile changes and when particles change for replay.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.DeformableTerrains;

namespace TellaDor.Services
{
    public interface IDeformableTerrainsOperationsService : ISceneService
    {
        ISceneryCargoManager GetSceneryCargoManager();

        List<AGXUnity.Model.DeformableTerrain> GetDeformableTerrains();

        VehicleDynamics.ILoadManager GetUserLoadManager();

        void ClearAllParticlesFromDeformableTerrain();

        event Action IsVehiclePoolReady;

        event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        event EventHandler<ParticlesData> Replay_ParticlesModify;

        TSTrafficAI SpawnCargoDumper(int laneindex);

        void DisableDumper(object sender);

        void NotifyTileModified(int zoneid, int tileindex);

        /// <summary>
        /// Network counterpart of NotifyTileModified, taking the same zone and tile index.
        /// </summary>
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
