/*
 * UNet message routing by NetMessageType. On the server it registers handlers and message types
 * that are broadcast to the other clients. On the client it registers handlers, each returning a
 * NetworkMessageID that is later needed to unregister it. Messages go from client to server, from
 * server to the others or to one connection. Errors surface through onNetError and
 * ClientSendErrorMessage.
 */
using System;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public interface INetworkMessageService
    {
        event Action<NetError> onNetError;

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
