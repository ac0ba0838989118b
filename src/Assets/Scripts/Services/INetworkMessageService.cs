using System;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// Sends the simulator's messages by message id: a client sends to the server, whose handler of the id (or its
    /// broadcast of it) sends on to the clients' handlers of the id; a client also reports its errors.
    /// </summary>
    public interface INetworkMessageService
    {
        event Action<NetError> onNetError;

        /// <summary>Makes the server send each message of the id that it receives on to the clients.</summary>
        void RegisterServerBroadcastOthers<T>(NetMessageType messageType) where T : BaseNetMessage;
        void RegisterServerMessageHandler(NetMessageType messageType, NetworkMessageDelegate handler);
        void UnRegisterServerMessageHandler(NetMessageType messageType);

        NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType messageType, Action<BaseNetMessage> handler) where T : BaseNetMessage;
        void UnRegisterClientMessageHandler(NetworkMessageID networkMessageId);

        void ClientSendMessageToServer(NetMessageType messageType, BaseNetMessage message);
        void ClientSendMessageToServer(NetMessageType messageType);
        void ClientSendErrorMessage(NetError error);
        void ServerSendMessageToOthers(NetMessageType messageType, BaseNetMessage message);
        void ServerSendMessageToClient(NetworkConnection connection, NetMessageType messageType, BaseNetMessage message);
    }
}
