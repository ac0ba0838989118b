// Stand-in for the old UNet networking (UnityEngine.Networking): a connection between the server and a client. One
// host process is server and client at once, so the host's only connection is the one to its own local client.
namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public NetworkConnection(int connectionId, string address)
        {
            this.connectionId = connectionId;
            this.address = address;
        }

        public int connectionId { get; }
        public string address { get; }
        public bool isReady { get; internal set; }
        public bool isConnected { get; internal set; }

        public override string ToString() => $"connectionId: {connectionId} address: {address} isReady: {isReady}";
    }
}
