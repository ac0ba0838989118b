/*
 * Common base for these network messages, derived from Unity networking's MessageBase.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class BaseNetMessage : MessageBase
    {
    }
}
