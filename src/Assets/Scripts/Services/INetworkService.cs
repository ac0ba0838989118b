/*
 * Host start and stop events and a connection check, plus spawning scene objects, readying the
 * client and adding sessions. OnServerDetectsFullLoadedClient passes the connection of the client
 * that has loaded.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public interface INetworkService
    {
        event Action OnHostStarted;
        event Action OnHostStopped;
        event Action<NetworkConnection> OnServerDetectsFullLoadedClient;

        bool IsConnected();

        void SpawnSceneObjects();

        void SetClientReady();

        void AddSimulationSession(SimulatorNetSession session);
    }
}
