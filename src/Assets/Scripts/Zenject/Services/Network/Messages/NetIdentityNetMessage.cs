using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    /// <summary>A message that names a network object by its instance id (the trainee's vehicle, for the instructor).</summary>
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
