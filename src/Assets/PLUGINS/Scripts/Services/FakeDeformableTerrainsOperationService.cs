using System.Collections.Generic;
using AGXUnity.Collide;
using AGXUnity.Model;
using TellaDor.Services.DeformableTerrains;
using VehicleDynamics;

namespace TellaDor.Services
{
    public class FakeDeformableTerrainsOperationService : IDeformableTerrainsOperationsService,ISceneService
    {
        /// <summary>
        /// Returned only when the object is used through its class type; the IService view of this
        /// property throws instead.
        /// </summary>
        public string ServiceName => "FakeMiningOperationService";
        /// <summary>
        /// Reports ready unconditionally; a caller reading it through IService hits the explicit
        /// property below, which throws.
        /// </summary>
        public bool IsServiceReady => true;
        string IService.ServiceName => throw new System.NotImplementedException();
        bool IService.IsServiceReady => throw new System.NotImplementedException();
        /// <summary>
        /// Backing event for both the class and IService views, so a handler added either way is
        /// reached when InitializeInScene fires.
        /// </summary>
        public event ServiceReady OnServiceReady;
        event System.Action IDeformableTerrainsOperationsService.IsVehiclePoolReady
        {
            add => throw new System.NotImplementedException();
            remove => throw new System.NotImplementedException();
        }
        /// <summary>
        /// Both accessors throw NotSupportedException, so even subscribing through the class type
        /// fails; the event has no backing delegate and cannot be raised.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed { add => throw new System.NotSupportedException(); remove => throw new System.NotSupportedException(); }
        event System.EventHandler<DeformableTerrainService.TileModifiedEventArgs> IDeformableTerrainsOperationsService.TileModifiedTerrain
        {
            add => throw new System.NotImplementedException();
            remove => throw new System.NotImplementedException();
        }
        event System.EventHandler<ParticlesData> IDeformableTerrainsOperationsService.Replay_ParticlesModify
        {
            add => throw new System.NotImplementedException();
            remove => throw new System.NotImplementedException();
        }
        event ServiceReady IService.OnServiceReady
        {
            // Forwards to the public event instead of keeping a second delegate, which is what
            // lets IService subscribers receive the ready call.
            add{ OnServiceReady += value; }
            remove{ OnServiceReady -= value; }
        }

        event ServiceInitializationFailed IService.OnServiceFailed
        {
            add => throw new System.NotImplementedException();
            remove => throw new System.NotImplementedException();
        }

        /// <summary>
        /// Raises OnServiceReady synchronously with this instance and returns, ignoring the
        /// configuration; with no handler attached the null-conditional call does nothing. Only
        /// class-typed callers get here, since ISceneService callers land on the explicit version
        /// below.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            OnServiceReady?.Invoke(this);
            return;
        }

        public void FinalizeInScene()
        {
            throw new System.NotImplementedException();
        }

        public void OnExerciseEndInScene()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns null rather than a manager; the explicit GetSceneryCargoManager delegates here,
        /// so interface callers also get null and must check for it.
        /// </summary>
        public ISceneryCargoManager GetCargoManager()
        {
            return null;
        }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            throw new System.NotImplementedException();
        }

        public void DisableDumper(object sender)
        {
            throw new System.NotImplementedException();
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }

        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData)
        {
            throw new System.NotImplementedException();
        }

        public void ApplyNetMessageDataToParticles(ParticlesData data)
        {
            throw new System.NotImplementedException();
        }

        public void RestoreTerrainInitialStatus()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Field-like public events that nothing in this class raises, and only this class could;
        /// interface subscribers go through the throwing explicit accessors above instead.
        /// </summary>
        public event System.Action IsVehiclePoolReady;
        public event System.EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        public void NotifyTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }

        public void RegisterTerrain(DeformableTerrain terrain)
        {
            throw new System.NotImplementedException();
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
            throw new System.NotImplementedException();
        }

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        ISceneryCargoManager IDeformableTerrainsOperationsService.GetSceneryCargoManager()
        {
            return GetCargoManager();
        }

        TSTrafficAI IDeformableTerrainsOperationsService.SpawnCargoDumper(int laneindex)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.DisableDumper(object sender)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ApplyReplayMessageDataToParticles(ParticlesData data)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.RestoreTerrainInitialStatus()
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ResetParticlesData()
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ParticlesPause(bool enable)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.NotifyTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.RegisterTerrain(DeformableTerrain terrain)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Unlike the public UnregisterTerrain, which throws, this interface entry returns at once,
        /// so unregistering a terrain through the interface completes without an exception or any
        /// change.
        /// </summary>
        void IDeformableTerrainsOperationsService.UnregisterTerrain(DeformableTerrain terrain)
        {
            return;
        }

        void IDeformableTerrainsOperationsService.RegisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.UnregisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Callers holding the object as ISceneService land here and get an exception, not the
        /// ready event raised by the public InitializeInScene above.
        /// </summary>
        void ISceneService.InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            throw new System.NotImplementedException();
        }

        void ISceneService.FinalizeInScene()
        {
            throw new System.NotImplementedException();
        }

        void ISceneService.OnExerciseEndInScene()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns null, not an empty list, so a caller iterating the result must test for null
        /// first; the same holds for the three getters below.
        /// </summary>
        public List<AGXUnity.Model.DeformableTerrain> GetDeformableTerrains()
        {
            return null;
        }

        public ILoadManager GetUserLoadManager()
        {
            return null;
        }

        public List<HeightField> GetHeightFields()
        {
            return null;
        }

        public List<UnloadZoneChecker> GetUnloadZoneCheckers()
        {
            return null;
        }

        /// <summary>
        /// Does nothing, so a call succeeds with no particles cleared and no state changed.
        /// </summary>
        public void ClearAllParticlesFromDeformableTerrain()
        {
        }
    }
}
