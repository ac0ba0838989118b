// Stand-in for the old UNet networking (UnityEngine.Networking): the server. One host process is server and client at
// once: the server listens on a port, takes the connection of its local client, and spawns the networked objects,
// which then run as server, client and authority in this process.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static readonly List<NetworkConnection> connectionList = new List<NetworkConnection>();

        public static bool active { get; private set; }
        public static NetworkConnection localConnection { get; private set; }
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects => spawned;

        /// <summary>
        /// Ignores the port and opens no socket, so it never fails; Unity's Listen binds the port
        /// and returns false when it cannot.
        /// </summary>
        public static bool Listen(int serverPort)
        {
            active = true;
            return true;
        }

        internal static NetworkConnection ConnectLocalClient()
        {
            localConnection = new NetworkConnection(0, "localClient") { isConnected = true };
            connectionList.Add(localConnection);
            return localConnection;
        }

        public static bool SpawnObjects()
        {
            if (!active)
            {
                Debug.LogError("SpawnObjects: NetworkServer is not active. Cannot spawn objects without an active server.");
                return false;
            }
            foreach (var identity in Object.FindObjectsOfType<NetworkIdentity>().Where(i => !i.isServer)) Spawn(identity.gameObject);
            return true;
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
                return;
            }
            identity.StartOnHost(localConnection);
            spawned[identity.netId] = identity;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId) => spawned.TryGetValue(netId, out var identity) && identity ? identity.gameObject : null;

        static int messagesOut;

        internal static void CountMessage() => messagesOut++;

        public static void GetStatsOut(out int numMsgs, out int numBufferedMsgs, out int numBytes, out int lastBufferedPerSecond)
        {
            // Only the count of messages is kept here; the buffered counts and the byte count are
            // always zero, where Unity fills them from the connections.
            numMsgs = messagesOut;
            numBufferedMsgs = numBytes = lastBufferedPerSecond = 0;
        }

        public static void SetClientReady(NetworkConnection conn) => conn.isReady = true;

        internal static void Forget(NetworkIdentity identity) => spawned.Remove(identity.netId);

        public static void Shutdown()
        {
            foreach (var identity in spawned.Values.ToList()) if (identity) identity.StopOnHost();
            spawned.Clear();
            connectionList.Clear();
            localConnection = null;
            active = false;
        }
    }
}
