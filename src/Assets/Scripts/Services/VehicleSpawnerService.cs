/*
 * Handles moving the user vehicle to spawn points, both locally through SignalBus signals and
 * through the network. InitializeInScene binds the LazyDev1 button to cycling through spawn
 * points, spawns at the current spawn point, creates the RespawnManager, registers the network
 * messages and marks the service ready. PI_SPAWNREQUEST and PI_USERSPAWNREQUEST are sent to the
 * server. Client handlers for PI_SPAWNRESPONSE and PI_USERSPAWNRESPONSE turn the replies back into
 * local spawns, the first only in instructor mode and the second only in simulation mode.
 * FinalizeInScene releases the respawn manager and unregisters the handlers, and
 * OnExerciseEndInScene unbinds the button.
 */
using UnityEngine;
using Zenject;
using Shared;
using TellaDor.Signals;
using VehicleDynamics;
using TellaDor.HUD;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;

namespace TellaDor.Services
{
    public class VehicleSpawnerService : IVehicleSpawnerService
    {
        #region Dependency Injection

        [Inject]
        private INetworkMessageService netService;

        [Inject]
        private TellaDor.SimulatorModes.ISimulatorModes simMode;

        [Inject]
        private ITrafficService trafficService;

        #endregion

        #region Network Service

        private void InitNet()
        {
            // Register all possible messages
            netService.RegisterServerBroadcastOthers< PISpawnPositionNetMessage >( NetMessageType.PI_SPAWNRESPONSE );
            netService.RegisterServerBroadcastOthers< PISpawnPositionNetMessage >( NetMessageType.PI_USERSPAWNRESPONSE );

            // Get the id of the handler for clients
            networkMessageId = netService.RegisterClientMessageHandler< PISpawnPositionNetMessage >( NetMessageType.PI_SPAWNRESPONSE, OnReceiveSpawnPosition );
            // The two ids are kept separately so that NetDispose can unregister both handlers.
            networkMessageId1 = netService.RegisterClientMessageHandler< PISpawnPositionNetMessage >( NetMessageType.PI_USERSPAWNRESPONSE, OnReceiveUserSpawn );
        }

        private void NetDispose()
        {
            netService.UnRegisterClientMessageHandler(networkMessageId);
            netService.UnRegisterClientMessageHandler(networkMessageId1);
        }

        private void OnReceiveSpawnPosition( BaseNetMessage netMsg )
        {
            if ( !simMode.IsInstructorMode() )
            {
                return;
            }

            PISpawnPositionNetMessage msg = netMsg as PISpawnPositionNetMessage;
            RequestSpawnAt( msg.position, msg.rotation );
        }

        private void OnReceiveUserSpawn(BaseNetMessage netMsg)
        {
            // User spawn responses only move the vehicle in simulation mode, while the handler
            // above only acts in instructor mode.
            if (!simMode.IsSimulationMode())
            {
                return;
            }

            PISpawnPositionNetMessage msg = netMsg as PISpawnPositionNetMessage;
            RequestSpawnAt(msg.position, msg.rotation);
        }

        public void NetRequestSpawnAtDistance( float distance )
        {
            // These starting values are replaced through the out parameters; the HasValue check
            // below catches a traffic service that returns no position or rotation.
            Vector3? finalPosition = Vector3.zero;
            Quaternion? finalRotation = Quaternion.identity;

            trafficService.GetPositionRelativeToUserVehicle( distance, out finalPosition, out finalRotation );

            if ( !finalPosition.HasValue || !finalRotation.HasValue )
            {
                netService.ClientSendErrorMessage( NetError.SPAWN );
                
                return;
            }

            // The request carries the position and rotation computed from the user vehicle and the
            // given distance.
            netService.ClientSendMessageToServer((NetMessageType)TELLADORMessageId.PI_SPAWNREQUEST, new PISpawnPositionNetMessage(finalPosition.Value, finalRotation.Value));

        }

        public void NetRequestSpawnAt( Vector3 position, Quaternion rotation)
        {


            // Sends the exact position and rotation with no local spawn; the vehicle only moves
            // when the PI_USERSPAWNRESPONSE handler receives a reply.
            netService.ClientSendMessageToServer((NetMessageType)TELLADORMessageId.PI_USERSPAWNREQUEST, new PISpawnPositionNetMessage(position, rotation));

        }

        #endregion

        #region IVehicleSpawnerService

        private NetworkMessageID networkMessageId;
        private NetworkMessageID networkMessageId1;

        private IInputService _inputService;
        private ISpawnPointService _spawnPointService;
        private readonly SignalBus _signalBus;
        private IVehicleService _vehicleService;
        private IGUIService _guiService;
        private RespawnManager respawnManager;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get ; private set ; }

        public event TellaDor.Services.ServiceReady OnServiceReady;
        public event TellaDor.Services.ServiceInitializationFailed OnServiceFailed;


        public VehicleSpawnerService(IInputService inputService, ISpawnPointService spawnPointService, SignalBus signalBus, IVehicleService vehicleService, IGUIService guiService)
        {
            _inputService = inputService;
            _spawnPointService = spawnPointService;
            _signalBus = signalBus;
            _vehicleService = vehicleService;
            _guiService = guiService;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _inputService.SubscribeButtonPressed( NextSpawnPoint, VehicleInputButton.LazyDev1);
            // Puts the vehicle at the current spawn point as soon as the scene initialises, before
            // the respawn manager and network handlers exist.
            _signalBus.Fire( new SpawnRequestedSignalByTransform( _spawnPointService.CurrentSpawnPoint.transform ) );

            // The manager receives this service so that restricted-area entries call back into
            // SpawnToTheNearestPoint.
            respawnManager = new RespawnManager(this, _guiService);

            InitNet();

            NotifyReady();
        }

        public void RequestSpawn()
        {
            _signalBus.Fire( new SpawnRequestedSignalByTransform( _spawnPointService.CurrentSpawnPoint.transform ) );
        }

        public void RequestSpawnAt( int index )
        {
            _signalBus.Fire( new SpawnRequestedSignalByTransform( _spawnPointService.GetSpawnPointByIndex( index ).transform ) );
        }

        public void RequestSpawnAt( Vector3 position, Quaternion rotation )
        {
            _signalBus.Fire( new SpawnRequestedSignalByVectorQuaternion( position, rotation ) );
        }

        public void SpawnToTheNearestPoint()
        {
            // Distance is measured from the main vehicle's interior transform.
            Transform userVehicleTransform = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>().Transform;
            SpawnPointDescriptor nearestPoint = _spawnPointService.NearestSpawnPoint( userVehicleTransform );
            _signalBus.Fire( new SpawnRequestedSignalByTransform( nearestPoint.transform ) );
        }

        public void FinalizeInScene()
        {
            // Releases the restricted-area subscriptions before removing the network handlers.
            respawnManager.Release();
            NetDispose();
        }

        public void OnExerciseEndInScene()
        {
            _inputService.UnsubscribeButtonPressed( NextSpawnPoint, VehicleInputButton.LazyDev1 );
            IsServiceReady = false;
        }

        private void NextSpawnPoint( InputEventData obj )
        {
            // Each LazyDev1 press advances to the next point and spawns there straight away.
            SpawnPointDescriptor spawnPoint = _spawnPointService.NextSpawnPoint();
            _signalBus.Fire( new SpawnRequestedSignalByTransform( spawnPoint.transform ) );
        }

        private void NotifyReady()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke( this );
        }

        #endregion

    }

}
