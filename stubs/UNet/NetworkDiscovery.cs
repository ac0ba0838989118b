// Stand-in for the old UNet networking (UnityEngine.Networking): LAN discovery, of which the program only overrides the
// handler of a received broadcast; nothing of the program starts a discovery, so none is received.
namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
