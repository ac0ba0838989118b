/*
 * Runs this machine as a Unity networking host. On Zenject Initialize, it listens on port 7777,
 * registers a PlayerReady handler and connects a local client. Dispose stops all of this.
 * IsConnected, read from the local client, guards StartHost and StopHost so each does nothing in
 * the wrong state. SpawnSceneObjects spawns the scene's network objects on the server.
 * SetClientReady re-readies the local client and raises OnServerDetectsFullLoadedClient itself.
 * Simulator sessions are added to a list and logged.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    public class SimNetworkManager : INetworkService, IInitializable, IDisposable
    {
        private const string LOG_CAT = "[SimNetworkManager]";
        private const int NetworkPort = 7777;

        [Inject] private INetworkMessageService netMessageService;

        private NetworkClient client;

        public event Action OnHostStarted;
        public event Action OnHostStopped;
        public event Action<NetworkConnection> OnServerDetectsFullLoadedClient;

        public void Initialize()
        {
            StartHost();
        }

        /// <summary>
        /// The shown code only appends to this list and logs each session.
        /// </summary>
        private readonly List<SimulatorNetSession> sessions = new List<SimulatorNetSession>();

        public void AddSimulationSession(SimulatorNetSession session)
        {
            sessions.Add(session);
            Debug.Log(LOG_CAT + " Simulator found: " + session);
        }

        public bool IsConnected()
        {
            return client != null && client.isConnected;
        }

        public void StartHost()
        {
            if (IsConnected())
            {
                return;
            }

            // The server listens before the local client connects to it.
            NetworkServer.Listen(NetworkPort);
            netMessageService.RegisterServerMessageHandler((NetMessageType)TellaDorNetMessageType.PlayerReady, OnServerPlayerReady);
            // Connects an in-process client to this server, so no network socket is used for it.
            client = ClientScene.ConnectLocalServer();
            Debug.Log(LOG_CAT + " Host started on port " + NetworkPort + ": server and local client connected");
            OnHostStarted?.Invoke();
        }

        public void StopHost()
        {
            if (!IsConnected())
            {
                return;
            }

            // The handler is unregistered so that a later StartHost can register it again.
            netMessageService.UnRegisterServerMessageHandler((NetMessageType)TellaDorNetMessageType.PlayerReady);
            ClientScene.Shutdown();
            NetworkServer.Shutdown();
            // A null client makes IsConnected false, so StartHost can run again.
            client = null;
            Debug.Log(LOG_CAT + " Host stopped");
            OnHostStopped?.Invoke();
        }

        public void SpawnSceneObjects()
        {
            // SpawnObjects returns false when the server is not active, and that case throws.
            if (!NetworkServer.SpawnObjects())
            {
                throw new InvalidOperationException(LOG_CAT + " The scene objects can't be spawned: the server is not active");
            }

            Debug.Log(LOG_CAT + " " + NetworkServer.objects.Count + " scene objects spawned on the network");
        }

        public void SetClientReady()
        {
            if (!IsConnected())
            {
                throw new InvalidOperationException(LOG_CAT + " The client can't be ready: it is not connected");
            }

            // The client of the last exercise was ready for its scene; it gets ready again for this one
            ClientScene.SetNotReady();
            ClientScene.Ready(client.connection);
            Debug.Log(LOG_CAT + " Client ready: the server sees it with the exercise loaded");
            // The event is raised here with the local connection rather than from a server
            // message.
            OnServerDetectsFullLoadedClient?.Invoke(client.connection);
        }

        private void OnServerPlayerReady(NetworkMessage netMsg)
        {
            Debug.Log(LOG_CAT + " Player ready on connection " + netMsg.conn.connectionId);
        }

        public void Dispose()
        {
            StopHost();
        }
    }
}
