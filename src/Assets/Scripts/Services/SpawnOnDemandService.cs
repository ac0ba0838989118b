/*
 * Moves the user vehicle a fixed distance ahead of or behind its current position through a
 * network round trip. On a client that is not in instructor mode, Spawn10Fwd and Spawn10Bwd
 * compute a ground point 10 units past the front or rear of the main vehicle, keep its rotation,
 * and send a PI_SPAWNONDEMANDREQUEST message to the server. NetInitialize registers
 * PI_SPAWNATDISTANCEFROMPLAYER as a server broadcast and as a client message type. In instructor
 * mode its handler turns the received position and rotation into a
 * SpawnRequestedSignalByVectorQuaternion. FinalizeInScene unregisters that handler.
 */
using Shared;
using TellaDor.Signals;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    public class SpawnOnDemandService : MonoService, ISpawnOnDemandService
    {
        [SerializeField] 
        private LayerMask _whatIsGround;

        #region Dependency Injection

        [Inject]
        protected INetworkMessageService _netService;

        [Inject]
        protected IVehicleService _vehicleService;

        [Inject]
        private ISimulatorModes _simMode;

        [Inject]
        private SignalBus _signalBus;

        #endregion

        #region MonoService

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region ISceneService Services

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            NetInitialize();
        
            IsServiceReady = true;
            OnServiceReady?.Invoke( this );
        }

        /// <summary>
        /// Handler id returned at registration and needed to unregister it in FinalizeInScene.
        /// </summary>
        private NetworkMessageID _networkMessageId;

        private void NetInitialize()
        {
            _netService.RegisterServerBroadcastOthers<PISpawnPositionNetMessage>( NetMessageType.PI_SPAWNATDISTANCEFROMPLAYER );

            // Get the id of the handler for clients
            _networkMessageId = _netService.RegisterClientMessageHandler<PISpawnPositionNetMessage>( NetMessageType.PI_SPAWNATDISTANCEFROMPLAYER, OnReceiveSpawnPosition );
        }

        public void Spawn10Fwd()
        {
            SpawnAtDistance(10);
        }

        public void Spawn10Bwd()
        {
            SpawnAtDistance(-10);
        }

        private void SpawnAtDistance(float spawnDistance)
        {
            // Instructors do not send spawn requests; they only act on received positions.
            if (_simMode.IsInstructorMode())
            {
                return;
            }

            // Get position and rotation
            (Vector3, Quaternion) spawnPositionAndRotation = CalculateSpawnPositionAndRotation(spawnDistance);

            // NetSend
            Vector3? position = spawnPositionAndRotation.Item1;
            Quaternion? rotation = spawnPositionAndRotation.Item2;

            if (!position.HasValue || !rotation.HasValue)
            {
                _netService.ClientSendErrorMessage(NetError.SPAWN);

                return;
            }

            _netService.ClientSendMessageToServer((NetMessageType)TELLADORMessageId.PI_SPAWNONDEMANDREQUEST, new PISpawnPositionNetMessage(position.Value, rotation.Value));
        }

        private void OnReceiveSpawnPosition(BaseNetMessage netMsg)
        {
            // Only the instructor side acts on received spawn positions.
            if (!_simMode.IsInstructorMode())
            {
                return;
            }

            // Convert netmsg
            PISpawnPositionNetMessage msg = netMsg as PISpawnPositionNetMessage;
            Debug.Log($"OnReceiveSpawnPosition() -> msg.position {msg.position} - msg.rotation {msg.rotation}");
            _signalBus.Fire( new SpawnRequestedSignalByVectorQuaternion( msg.position, msg.rotation ) );
        }

        /// <summary>
        /// Measures from the front or rear of the bounds, then adds the distance. With bounds
        /// size.z 4 (extents.z 2) and a distance of 10, the point is 4 + 10 = 14 ahead of the
        /// vehicle's position; with -10 it is 2 + 10 = 12 behind. A distance of 0 takes the forward
        /// branch.
        /// </summary>
        private (Vector3, Quaternion)  CalculateSpawnPositionAndRotation( float spawnDistance = 0.0f )
        {
            IVehicleTransform fvehicleTransform = _vehicleService.MainVehicle.Dynamics.VehicleTransform;
            Bounds bounds = _vehicleService.MainVehicle.Dynamics.VehicleSizeQuery.Bounds;

            Vector3 actorPos = fvehicleTransform.Position;
            Vector3 actorForward = fvehicleTransform.Transform.forward;

            // Estimate ending positions for forward and backwards
            Vector3 forwardEndingPoint = actorPos + actorForward * bounds.size.z;
            Vector3 backwardsEndingPoint = actorPos - actorForward * bounds.extents.z;

            // This is the spot that I want to spawn based on the signal
            Vector3 originSpawningPoint = (spawnDistance >= 0 ? forwardEndingPoint : backwardsEndingPoint) + actorForward * spawnDistance;

            // The spawned vehicle keeps the main vehicle's current rotation.
            Quaternion actorRot = fvehicleTransform.Rotation;

            return (
                    GetGroundIntersection( originSpawningPoint ),
                    actorRot
                );
        }

        private Vector3 GetGroundIntersection( Vector3 origin )
        {
            // Cast a ray from outside the ground until it hits the surface the place where it hits
            Vector3 rayOrigin = origin + new Vector3( 0.0f, 100.0f, 0.0f );
            // Casts downward from 100 units above the point against the _whatIsGround layers only,
            // so ground more than 100 units above the point is not found.
            if ( Physics.Raycast( rayOrigin, Vector3.down, out RaycastHit info, Mathf.Infinity, _whatIsGround ) )
            {
                // Lifts the spawn point 0.75 units above the hit, and above the point's own height
                // when nothing is hit.
                return info.point + new Vector3( 0.0f, 0.75f, 0.0f );
            }

            // Hardclamped environment. Default -> Flat
            return origin + new Vector3( 0.0f, 0.75f, 0.0f );
        }


        public void FinalizeInScene()
        {
            _netService.UnRegisterClientMessageHandler(_networkMessageId);
        }

        public void OnExerciseEndInScene()
        {
        }

        #endregion



    }

}
