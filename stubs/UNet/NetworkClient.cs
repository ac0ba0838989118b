// Stand-in for the old UNet networking (UnityEngine.Networking): the client. One host process is server and client at
// once, so the client is the host's local client, connected to the server of this process (ClientScene).
namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        public static bool active { get; internal set; }

        public NetworkConnection connection { get; internal set; }
        public bool isConnected => connection != null && connection.isConnected;
    }

    public static class ClientScene
    {
        public static bool ready { get; private set; }
        public static NetworkClient localClient { get; private set; }

        /// <summary>Connects the host's local client to the server of this process.</summary>
        public static NetworkClient ConnectLocalServer()
        {
            localClient = new NetworkClient { connection = NetworkServer.ConnectLocalClient() };
            NetworkClient.active = true;
            return localClient;
        }

        /// <summary>Tells the server that the client has loaded its scene and is ready for the spawned objects.</summary>
        public static bool Ready(NetworkConnection conn)
        {
            if (ready)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
            if (conn == null || !conn.isConnected) return false;
            ready = true;
            NetworkServer.SetClientReady(conn);
            return true;
        }

        /// <summary>The client leaves its scene: the server sends it nothing until it is ready again.</summary>
        public static void SetNotReady()
        {
            if (localClient?.connection != null) localClient.connection.isReady = false;
            ready = false;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId) => NetworkServer.FindLocalObject(netId);

        public static void Shutdown()
        {
            if (localClient?.connection != null) localClient.connection.isConnected = false;
            localClient = null;
            ready = false;
            NetworkClient.active = false;
        }
    }
}
