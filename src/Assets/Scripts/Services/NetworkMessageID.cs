/*
 * An immutable handle for one client handler: its message type and its registration id, used to
 * unregister it.
 */
namespace TellaDor.Services
{
    public sealed class NetworkMessageID
    {
        public NetworkMessageID(NetMessageType messageType, int id)
        {
            MessageType = messageType;
            Id = id;
        }

        public NetMessageType MessageType { get; }
        public int Id { get; }
    }
}
