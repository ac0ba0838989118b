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

        public static NetworkClient ConnectLocalServer()
        {
            localClient = new NetworkClient { connection = NetworkServer.ConnectLocalClient() };
            NetworkClient.active = true;
            return localClient;
        }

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

        public static void SetNotReady()
        {
            if (localClient?.connection != null) localClient.connection.isReady = false;
            ready = false;
        }

        /// <summary>
        /// Looks in the server's table of spawned objects, which the host's client shares here;
        /// Unity's ClientScene keeps its own table of the objects the client has been told about.
        /// </summary>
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
