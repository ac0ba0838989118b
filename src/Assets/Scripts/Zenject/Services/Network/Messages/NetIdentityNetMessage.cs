/*
 * Network message carrying a network instance id; it also has a parameterless constructor that
 * leaves the id at its default.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class NetIdentityNetMessage : BaseNetMessage
    {
        public NetworkInstanceId instanceId;

        public NetIdentityNetMessage()
        {
        }

        public NetIdentityNetMessage(NetworkInstanceId instanceId)
        {
            this.instanceId = instanceId;
        }
    }
}
