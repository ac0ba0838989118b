// Stand-in for the old UNet networking (UnityEngine.Networking): the identity of a networked object. One host process
// is server and client at once: the server gives an identity its id when it spawns it, and the host's side of it is
// then server, client and authority at once.
namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
        public static NetworkInstanceId Invalid => new NetworkInstanceId(uint.MaxValue);
        public bool IsEmpty() => Value == 0;
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    public class NetworkIdentity : MonoBehaviour
    {
        static uint nextId;
        public bool serverOnly;
        public bool localPlayerAuthority;
        public NetworkInstanceId netId { get; private set; }
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }
        public bool hasAuthority { get; private set; }

        internal void StartOnHost(NetworkConnection localConnection)
        {
            if (netId.IsEmpty()) netId = new NetworkInstanceId(++nextId);
            isServer = true;
            isClient = !serverOnly && NetworkClient.active;
            hasAuthority = true;
            foreach (var behaviour in GetComponents<NetworkBehaviour>())
            {
                NetworkWeaver.Weave(behaviour.GetType());
                behaviour.OnStartServer();
                if (isClient) { behaviour.PreStartClient(); behaviour.OnStartClient(); }
                behaviour.OnStartAuthority();
            }
        }

        internal void StopOnHost()
        {
            foreach (var behaviour in GetComponents<NetworkBehaviour>()) behaviour.OnNetworkDestroy();
            isServer = isClient = hasAuthority = false;
        }

        void OnDestroy() { if (isServer) NetworkServer.Forget(this); }
    }
}
