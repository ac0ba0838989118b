using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    /// <summary>The base of the simulator's own network messages, which the network message service sends and hands to the handlers of their message id.</summary>
    public class BaseNetMessage : MessageBase
    {
    }
}
