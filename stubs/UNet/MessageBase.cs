// Stand-in for the old UNet networking (UnityEngine.Networking): the base of every message sent between client and
// server. One host process is server and client at once, so a message is handed over as it is, never serialized.
namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }
}
