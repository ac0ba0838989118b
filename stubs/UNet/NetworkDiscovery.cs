// Stand-in for the old UNet networking (UnityEngine.Networking): LAN discovery. A server broadcasts its data; a client
// listens and receives each broadcast (OnReceivedBroadcast). Broadcasts stay in process: a listening client receives
// the data of the servers broadcasting in this process, once a broadcast interval.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        static readonly List<NetworkDiscovery> running = new List<NetworkDiscovery>();

        public int broadcastPort = 47777;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }
        bool IsRunning => isServer || isClient;
        float nextReceive;

        public bool Initialize() => true;

        public bool StartAsServer()
        {
            if (IsRunning) return false;
            isServer = true;
            running.Add(this);
            return true;
        }

        public bool StartAsClient()
        {
            if (IsRunning) return false;
            isClient = true;
            running.Add(this);
            return true;
        }

        public void StopBroadcast()
        {
            isServer = isClient = false;
            running.Remove(this);
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        void Update()
        {
            if (!isClient || Time.realtimeSinceStartup < nextReceive) return;
            nextReceive = Time.realtimeSinceStartup + broadcastInterval / 1000f;
            foreach (var server in running.Where(d => d && d.isServer).ToList()) OnReceivedBroadcast("localhost", server.broadcastData);
        }

        void OnDestroy() => StopBroadcast();
    }
}
