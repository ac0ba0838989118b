// Stand-in for the old UNet networking (UnityEngine.Networking): the identity of a networked object. One host process
// is server and client at once, so every identity gets its id when it wakes.
namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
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

        void Awake() { netId = new NetworkInstanceId(++nextId); }
    }
}
