/*
 * Connects the scene's AGX deformable terrains to the vehicle parts that dig and carry soil:
 * shovels, bucket managers, shovel managers, particle detectors and the cargo manager. It also
 * passes a vehicle network id from the instructor to the simulator. Resolve must run first to
 * store the injected services. InitializeInScene then collects the scene's terrains, height fields
 * and unload zone checkers, applies the material and particle settings, and branches on the
 * simulator mode to attach shovels and managers. After that, InitNet registers or sends the
 * network message, and only then is the service marked ready. Every manager is bound to the first
 * terrain in the collected list, and every shovel manager to the first shovel of the descriptor.
 */
using System;
using System.Collections.Generic;
using agxTerrain;
using AGXUnity.Collide;
using AGXUnity.Model;
using DG.Tweening;
using DynamicWaterNativeWrapper;
using GameServer.Messages;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Pools;
using TellaDor.Pools.Particles;
using TellaDor.Replay;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using TellaDor.Utils;
using TellaDor.Utils.GUI;
using TellaDor.Vehicles;
using Smk.Sophus;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleFactory;
using Zenject;
using ILoadManager = VehicleDynamics.ILoadManager;
using MyTKUnderlying = TellaDor.Services.Network.Messages.MyTKUnderlying;
using Object = System.Object;
using Mode = TellaDor.SimulatorModes.Mode;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Exceptions;
using TellaDor.Services.Network.Messages;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Dumper spawning and disabling throw NotSupportedException. Many other interface members have
    /// empty bodies.
    /// </summary>
    public class DeformableTerrainAGXService : MonoService, IDeformableTerrainsOperationsService
    {
        /// <summary>
        /// Read once in Resolve; every later switch in this class branches on this stored value.
        /// </summary>
        private Mode _simulatorMode;
        private IVehicleService _vehicleService;
        private IVehicleConfigurationParserService _vehicleConfigurationService;
        
        private IConfiguration _configuration;
        private ISceneReplayService _replayService;
        private ITrainingManagerSceneService _tmService;
        
        /// <summary>
        /// Taken from this GameObject in Simulator mode, in InitializeInScene, or in Instructor
        /// mode, in InitNet. It stays null in Replay mode, which is why FinalizeInScene checks it.
        /// </summary>
        private SceneryCargoManager sceneryCargoManager;
        
        /// <summary>
        /// Assigned only in the Simulator branch, so GetUserLoadManager returns null in the other
        /// modes.
        /// </summary>
        private ILoadManager userLoadManager;
        
        public event Action IsVehiclePoolReady;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        /// <summary>
        /// Null until InitializeInScene fills it. Index 0 is treated as the working terrain by
        /// every manager setup method.
        /// </summary>
        private List<DeformableTerrain> _deformableTerrains;
        private List<HeightField> _heightFields;

        private List<UnloadZoneChecker> _unloadZoneChecker;

        /// <summary>
        /// Taken from the main vehicle, the remote vehicle's graphic copy or the first replay
        /// vehicle, depending on mode. Null if the component is missing.
        /// </summary>
        private ShovelDescriptor _shovelDescriptor;


        #region NET VARIABLES

        /// <summary>
        /// Field injection. InitNet calls it in the Simulator and Instructor modes.
        /// </summary>
        [Inject]
        private INetworkMessageService netService;

        NetworkMessageID networkMessageId;

        /// <summary>
        /// Guards SendNetIdVehicle so the vehicle id is sent to the server at most once per service
        /// instance.
        /// </summary>
        private bool _initialrequest = false;
        #endregion

        #region PROPERTIES

        public override string ServiceName
        {
            get { return "DeformableTerrainAGXService"; }
        }

        #endregion
        

        /// <summary>
        /// Zenject method injection. The replay service is optional and may be null, but the Replay
        /// branch of InitializeInScene dereferences it.
        /// </summary>
        [Inject]
        public void Resolve(IVehicleService vehicleService, ISimulatorModes simulatorModes, IVehicleConfigurationParserService parser,
            IConfiguration configuration, [InjectOptional]ISceneReplayService replayService, ITrainingManagerSceneService tmService)
        {
            _vehicleService = vehicleService;
            _simulatorMode = simulatorModes.Mode;
            _vehicleConfigurationService = parser;
            
            _configuration = configuration;
            _replayService = replayService;
            _tmService = tmService;

        }

        #region IDeformableTerrainsOperationsService IMPLEMENTATION

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // On a duplicate instance, the failure event fires and nothing is collected or
            // initialized, so the ready flag stays false.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                    OnServiceFailed(this, Service.Error.DUPLICATED_SERVICE, Service.Error.NONE,
                        string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            // FindObjectsOfType returns only active objects that exist at this moment. Terrains
            // created later are not in these lists.
            _deformableTerrains = new List<DeformableTerrain>(FindObjectsOfType<DeformableTerrain>());
            _heightFields = new List<HeightField>(FindObjectsOfType<HeightField>());
            _unloadZoneChecker= new List<UnloadZoneChecker>(FindObjectsOfType<UnloadZoneChecker>());
            
            
            // Both values go through Parse. A missing or malformed value throws here, before any
            // terrain is touched, and the ready event is never raised.
            float size = float.Parse(_configuration.GetValue("Configuration_ParticleSize"));
            bool createParticles = bool.Parse(_configuration.GetValue("Configuration_Create_Particles_Enabled"));
            
            
            // Material and particle settings are applied to every terrain before the mode branch
            // attaches shovels and managers.
            SetDeformableTerrainProperties(size, createParticles);


            // Simulator uses the local main vehicle and sets up the cargo manager. Instructor uses
            // the remote vehicle's graphic copy plus the local vehicle. Replay only attaches
            // shovels. Any other mode skips terrain wiring but still runs InitNet.
            switch (_simulatorMode)
            {
                case Mode.Simulator:

                    _shovelDescriptor =
                        _vehicleService.MainVehicle.GetComponentInVehicle<ShovelDescriptor>();
                    userLoadManager = _vehicleService.MainVehicle.GetComponentInVehicle<ILoadManager>();
                    float initLoadPercentage = _vehicleConfigurationService.MotorVehicleParsedSettings.loadPercentage;

                    if (_shovelDescriptor != null)
                    {
                        foreach (var shovel in _shovelDescriptor.shovels)
                        {
                            // Hides every shovel's sand object at the start, whatever load
                            // percentage is configured.
                            shovel.SandAmountGO.SetActive(false);
                        }
                    }
                    
                    AddShovelReferencesToDeformableTerrains();
                    AddDeformableTerrainsReferencesInSIM(initLoadPercentage);

                    // GetComponent looks only on this GameObject. If the component is absent, the
                    // next call throws a NullReferenceException.
                    sceneryCargoManager = GetComponent<SceneryCargoManager>();
                    sceneryCargoManager.InitializedByService(this, null, _vehicleService, true, _simulatorMode,
                        _tmService);
                    break;
                case Mode.Instructor:
                    _shovelDescriptor =
                        _vehicleService.RemoteMotorVehicle.GetComponentInGraphicVehicle<ShovelDescriptor>();
                    float loadPercentage = _vehicleConfigurationService.MotorVehicleParsedSettings.loadPercentage;
                    
                    AddShovelReferencesToDeformableTerrains();
                    AddDeformableTerrainsReferencesInPI(loadPercentage);
                    break;
                case Mode.Replay:
                    _shovelDescriptor =
                        _replayService.GraphicVehicles[0].GetComponentInChildren<ShovelDescriptor>();
                    AddShovelReferencesToDeformableTerrains();
                    break;
                
                default:
                    break;
            }
            
            // Init Network Messages
            InitNet();

            // Ready is set only after InitNet, so listeners see the network handlers already
            // registered or the id already sent.
            IsServiceReady = true;
            if (OnServiceReady != null) OnServiceReady(this);
        }
        
        /// <summary>
        /// The material comes from the user vehicle's parameters and is assigned only when they
        /// exist. Particle size scaling and particle creation are set on every terrain even when
        /// the parameters are null. Returns at once when no terrains were found.
        /// </summary>
        private void SetDeformableTerrainProperties(float size, bool createParticles)
        {
            if (this._deformableTerrains == null || this._deformableTerrains.Count <= 0) return;

            foreach(DeformableTerrain deformableTerrain in this._deformableTerrains )
            {
                AGXVehicleParametersData parameters = _vehicleConfigurationService.UserVehicle.AGXVehicleParameters;
                if (parameters != null)
                {
                        deformableTerrain.TerrainMaterial = parameters.DeformableTerrainMaterial;

                        // Trench tweaks run only when the vehicle parameters enable them, after
                        // the material is assigned.
                        if (parameters.EnableMaterialTrenchProperties)
                        {
                            SetMaterialTrenchProperties(deformableTerrain);
                        }
                    

                }
                TerrainProperties terrainProperties = deformableTerrain.GetProperties();
                terrainProperties.setSoilParticleSizeScaling(size);
                terrainProperties.setCreateParticles(createParticles);
            }
        }

        /// <summary>
        /// Removes the soil particles from every collected terrain. Does nothing before
        /// initialization or when the scene had no terrains.
        /// </summary>
        public void ClearAllParticlesFromDeformableTerrain()
        {
            if (this._deformableTerrains == null || this._deformableTerrains.Count <= 0) return;

            foreach(DeformableTerrain deformableTerrain in this._deformableTerrains )
                deformableTerrain.Native.clearAllSoilParticles();
        }

        /// <summary>
        /// Instructor setup for two vehicles. The remote vehicle's graphic copy gets its shovel
        /// manager with the flag true. The local main vehicle gets the flag false and passes true
        /// as the bucket manager's last argument. With the null-conditional calls, a missing
        /// component is skipped and its arguments are not evaluated.
        /// </summary>
        private void AddDeformableTerrainsReferencesInPI(float initLoadPercentage)
        {
            if (_deformableTerrains is null || _deformableTerrains.Count <= 0) 
                return;


            
            IRemoteVehicleHelper iRemoteVehicle = _vehicleService.RemoteMotorVehicle;
            IUserVehicle iUserVehicle = _vehicleService.MainVehicle;
            var graphicBucketManager = iRemoteVehicle.GraphicVehicle.GetComponentInChildren<BucketManager>();
            var instructorShovelManager = iRemoteVehicle.GraphicVehicle.GetComponentInChildren<ShovelManager>();
            var instructorParticleDetector = iRemoteVehicle.GraphicVehicle.GetComponentInChildren<AGXParticlesDetector>();
            
            // All three remote components are bound to terrain 0, the bucket at the configured
            // load percentage.
            graphicBucketManager?.InitializedByService(_deformableTerrains[0],_simulatorMode, initLoadPercentage, false, false);
            instructorShovelManager?.InitializedByService(_shovelDescriptor.shovels[0], _deformableTerrains[0], true,
                _simulatorMode);
            instructorParticleDetector?.SetDeformableTerrain(_deformableTerrains[0]);
            
            
            // The local vehicle receives the same terrain and load percentage, differing only in
            // the flags.
            var graphicBucketManagerU = iUserVehicle.GetComponentInVehicle<BucketManager>();
            var instructorShovelManagerU = iUserVehicle.GetComponentInVehicle<ShovelManager>();
            var instructorParticleDetectorU = iUserVehicle.GetComponentInVehicle<AGXParticlesDetector>();
            
            graphicBucketManagerU?.InitializedByService(_deformableTerrains[0],_simulatorMode, initLoadPercentage, false, true);
            instructorShovelManagerU?.InitializedByService(_shovelDescriptor.shovels[0], _deformableTerrains[0], false,
                _simulatorMode);
            instructorParticleDetectorU?.SetDeformableTerrain(_deformableTerrains[0]);
        }
        
        /// <summary>
        /// Simulator setup on the main vehicle. The blade mass detector receives the whole terrain
        /// list. The bucket manager, the shovel manager and each particle detector receive only
        /// terrain 0. The shovel manager is set up only when a descriptor was found.
        /// </summary>
        private void AddDeformableTerrainsReferencesInSIM(float initLoadPercentage)
        {
            if (_deformableTerrains is null || _deformableTerrains.Count <= 0) 
                return;

            var  graphicBucketManager =_vehicleService.MainVehicle.GetComponentInVehicle<BucketManager>();
            var shovelManager = _vehicleService.MainVehicle.GetComponentInVehicle<ShovelManager>();
            var particlesDetectors = _vehicleService.MainVehicle.GetComponentsInVehicle<AGXParticlesDetector>();
            var bLadeMassDetector = _vehicleService.MainVehicle.GetComponentInVehicle<BladeMassDetector>();

            graphicBucketManager?.InitializedByService(_deformableTerrains[0],_simulatorMode, initLoadPercentage, false, false);
            if (_shovelDescriptor != null)
                shovelManager?.InitializedByService(_shovelDescriptor.shovels[0],_deformableTerrains[0], false, _simulatorMode);
            bLadeMassDetector?.InitializedByService(_deformableTerrains);
            


            // A vehicle can carry several particle detectors, for example one per bucket, and each
            // one gets the same terrain 0.
            foreach (var instructorParticleDetector in particlesDetectors)
            {

                instructorParticleDetector?.SetDeformableTerrain(_deformableTerrains[0]);
            }


        }


        /// <summary>
        /// Adds every shovel to every terrain, so 2 terrains and 3 shovels mean 6 Add calls. If
        /// there is no descriptor, no shovel or no terrain, it only logs an error and the caller
        /// carries on.
        /// </summary>
        private void AddShovelReferencesToDeformableTerrains()
        {
            if (_shovelDescriptor != null && _shovelDescriptor.shovels.Length != 0 && _deformableTerrains.Count > 0)
            {
                foreach (DeformableTerrain deformableTerrain in this._deformableTerrains)
                {
                    foreach (var shovelParameters in _shovelDescriptor.shovels)
                    {
                        deformableTerrain.Add(shovelParameters.deformableTerrainShovel);
                        print("ShovelManagerInitializer: Shovel added " + shovelParameters.deformableTerrainShovel);
                    }
                }
            }
            else
            {
                Debug.LogError("DeformableTerrainAGXService: Shovel not found at shovelDescriptor or not found DeformableTerrain.");
            }
        }

        private void SetMaterialTrenchProperties(DeformableTerrain dterrain)
        {
            // 15 degrees is converted to radians, about 0.2618, before being passed to the native
            // bulk properties.
            dterrain.Native.getTerrainMaterial().getBulkProperties().setDeltaReposeAngle(Mathf.Deg2Rad * 15);
            dterrain.Native.setCompaction(1.05);
        }

        /// <summary>
        /// Disposes the cargo manager only if a mode branch obtained one. In Replay mode it is
        /// null.
        /// </summary>
        public void FinalizeInScene()
        {
            if(ObjectUtil.IsNotNull(sceneryCargoManager))
                sceneryCargoManager.Dispose();
        }

        public void OnExerciseEndInScene()
        {
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Return the SceneryCargoManager
        /// </summary>
        public ISceneryCargoManager GetSceneryCargoManager()
        {
            return sceneryCargoManager;
        }

        public ILoadManager GetUserLoadManager()
        {
            // Null unless the service was initialized in Simulator mode.
            return userLoadManager;
        }

        #endregion

        #region UNSUPPORTED METHODS

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            throw new System.NotSupportedException();
        }

        public void DisableDumper(object sender)
        {
            throw new System.NotSupportedException();
        }

        #endregion
        
        /// <summary>
        /// Registration, tile notification, replay and particle pause members have empty bodies, so
        /// calling them has no effect in this implementation.
        /// </summary>
        public void RegisterTerrain(DeformableTerrain terrain)
        {
        }

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {

        }

        /// <summary>
        /// Neither event is raised anywhere in this class.
        /// </summary>
        public event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        public event EventHandler<ParticlesData> Replay_ParticlesModify;

        public void ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData)
        {

        }

        public void ApplyReplayMessageDataToParticles(ParticlesData data)
        {

        }

        public void RestoreTerrainInitialStatus()
        {
        }

        public void ResetParticlesData()
        {
        }

        public void ParticlesPause(bool enable)
        {
        }
        

        public void NotifyTileModified(int zoneid, int tileindex)
        {
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers are seen by the service.
        /// Null before InitializeInScene.
        /// </summary>
        public List<DeformableTerrain> GetDeformableTerrains()
        {
            return _deformableTerrains;
        }
        
        public List<HeightField> GetHeightFields() =>_heightFields;
            

        public List<UnloadZoneChecker> GetUnloadZoneCheckers()
        {
            return _unloadZoneChecker;
        }
        
        #region NET METHODS

        /// <summary>
        /// In Simulator mode, registers a handler for the instructor's vehicle id. In Instructor
        /// mode, sets up the cargo manager with the network service and no training manager,
        /// registers server broadcast for that message type, and then sends the local vehicle id.
        /// Registration comes before the send.
        /// </summary>
        private void InitNet()
        {

            switch (_simulatorMode)
            {
                case Mode.Simulator:
                    //register net
                    netService.RegisterServerMessageHandler(NetMessageType.INSTRUCTOR_VEHICLE_NETID,
                      ReceiveNetIdVehicle);
                    break;
                case Mode.Instructor:

                    // Replaces any cargo manager reference with this GameObject's component, now
                    // initialized for network use.
                    sceneryCargoManager = GetComponent<SceneryCargoManager>();
                    sceneryCargoManager.InitializedByService(this, netService, _vehicleService, false, _simulatorMode, null);

                    netService.RegisterServerBroadcastOthers<NetIdentityNetMessage>(
                      NetMessageType.INSTRUCTOR_VEHICLE_NETID);

                    SendNetIdVehicle();

                    break;
                case Mode.Replay:
                    break;
            }
        }


        private void NetDispose()
        {
            // Releases the handlers registered by InitNet for the current mode.
            switch (_simulatorMode)
            {
                case Mode.Simulator:
                  
                    netService.UnRegisterClientMessageHandler(networkMessageId);
                    break;
                case Mode.Instructor:
                    netService.UnRegisterServerMessageHandler(NetMessageType.INSTRUCTOR_VEHICLE_NETID);
                    break;
                case Mode.Replay:
                    break;
            }

        }



     
        #region INSTRUCTOR NET

        /// <summary>
        /// The instance id in the message is resolved to the matching local GameObject through
        /// ClientScene, and the instructor's vehicle components are then bound to this side's
        /// terrain.
        /// </summary>
        private void ReceiveNetIdVehicle(NetworkMessage netmsg)
        {
            NetIdentityNetMessage msg = netmsg.ReadMessage<NetIdentityNetMessage>();

            GameObject remoteGo = ClientScene.FindLocalObject(msg.instanceId);

            InitializeInstructorVehicle(remoteGo);
        }



        /// <summary>
        /// Binds the instructor's networked vehicle on the simulator side. The bucket starts at
        /// load 0, and the shovel manager gets the flag true. An unload zone container found on
        /// that vehicle is handed to the cargo manager. Returns early when there are no terrains.
        /// </summary>
        private void InitializeInstructorVehicle(GameObject remoteGo)
        {
            if (_deformableTerrains is null || _deformableTerrains.Count <= 0) 
                return;            
            
            var graphicBucketManagerU = remoteGo.GetComponentInChildren<BucketManager>();
            var instructorShovelManagerU = remoteGo.GetComponentInChildren<ShovelManager>();
            var instructorParticleDetectorU = remoteGo.GetComponentInChildren<AGXParticlesDetector>();
            graphicBucketManagerU?.InitializedByService(_deformableTerrains[0],_simulatorMode, 0f, false, false);
            if (_shovelDescriptor != null)
                instructorShovelManagerU?.InitializedByService(_shovelDescriptor.shovels[0], _deformableTerrains[0], true,
                    _simulatorMode);
            instructorParticleDetectorU?.SetDeformableTerrain(_deformableTerrains[0]);

            UnloadZoneContainer unloadZoneContainer = remoteGo.GetComponentInChildren<UnloadZoneContainer>();

            if (unloadZoneContainer != null)
            {
                sceneryCargoManager.AddedInstructorUnloadZoneContainerToSIM(unloadZoneContainer);
            }

        }

        /// <summary>
        /// Reads the netId from the main vehicle's NetworkIdentity and sends it to the server under
        /// the instructor vehicle id message type. The flag keeps repeat calls from sending again.
        /// </summary>
        private void SendNetIdVehicle()
        {
            if (!_initialrequest)
            {
                var myVehicle = _vehicleService.MainVehicle;
                NetworkInstanceId id = myVehicle.GetComponentInVehicle<NetworkIdentity>().netId; ;
                netService.ClientSendMessageToServer(NetMessageType.INSTRUCTOR_VEHICLE_NETID,
                    new NetIdentityNetMessage(id));
                _initialrequest = true;
            }
        }
        #endregion

        #endregion

    }

}
