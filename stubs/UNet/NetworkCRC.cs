// Stand-in for the old UNet networking (UnityEngine.Networking): the table of the networked behaviours' scripts that
// the weaver's generated code fills, each script's name with its channels, for the CRC check of a session's stations.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class NetworkCRC
    {
        static readonly Dictionary<string, int> scripts = new Dictionary<string, int>();

        public static void RegisterBehaviour(string name, int channel) => scripts[name] = channel;
    }
}
