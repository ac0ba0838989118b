// Stand-in for the old UNet networking (UnityEngine.Networking): a message as its handler receives it, with its type
// and the connection that sent it. Messages stay in process, so the message is read back as it was sent.
namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        readonly MessageBase message;

        public NetworkMessage(short msgType, NetworkConnection conn, MessageBase message)
        {
            this.msgType = msgType;
            this.conn = conn;
            this.message = message;
        }

        public short msgType;
        public NetworkConnection conn;

        /// <summary>
        /// Returns the object that was sent, not a freshly read copy as in UNet.
        /// </summary>
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() => message as TMsg ?? new TMsg();
    }
}
