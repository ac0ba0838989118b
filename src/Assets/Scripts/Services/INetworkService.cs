using System;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>The simulator's network session: the host that starts and stops, and whether this process is connected.</summary>
    public interface INetworkService
    {
        event Action OnHostStarted;
        event Action OnHostStopped;
        /// <summary>The server sees a client ready with its exercise fully loaded: the sync behaviours send it their state.</summary>
        event Action<NetworkConnection> OnServerDetectsFullLoadedClient;

        bool IsConnected();

        /// <summary>Spawns on the network the networked objects of the loaded scenes.</summary>
        void SpawnSceneObjects();

        /// <summary>Tells the server that this client has loaded the exercise.</summary>
        void SetClientReady();

        /// <summary>A simulator found on the network, for the instructor's station to list.</summary>
        void AddSimulationSession(SimulatorNetSession session);
    }
}
