namespace TellaDor.Services
{
    /// <summary>The handle of a client message handler, that unregisters it.</summary>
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
