/*
 * Routes network messages within the process through two handler tables, with no connection in
 * between. A client send looks up the single server handler for its message type and calls it at
 * once. A server send calls every client handler registered for that type. A server handler set up
 * by RegisterServerBroadcastOthers forwards to the client handlers, so one client send can reach
 * all of them within a single call. Client handlers are removed through the NetworkMessageID that
 * their registration returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public class NetworkMessageService : INetworkMessageService
    {
        /// <summary>
        /// Holds one handler per message type; registering a type again replaces its earlier
        /// handler.
        /// </summary>
        private readonly Dictionary<NetMessageType, Action<BaseNetMessage>> serverHandlers = new Dictionary<NetMessageType, Action<BaseNetMessage>>();
        /// <summary>
        /// For each message type, handlers are keyed by registration id, so several listeners can
        /// share a type and each can be removed on its own.
        /// </summary>
        private readonly Dictionary<NetMessageType, Dictionary<int, Action<BaseNetMessage>>> clientHandlers = new Dictionary<NetMessageType, Dictionary<int, Action<BaseNetMessage>>>();
        /// <summary>
        /// Ids count up from 1 across all message types: the first registration gets 1 and the next
        /// gets 2, whatever its type, so an id is never reused.
        /// </summary>
        private int lastHandlerId;

        public event Action<NetError> onNetError;

        public void RegisterServerBroadcastOthers<T>(NetMessageType messageType) where T : BaseNetMessage
        {
            serverHandlers[messageType] = message => ServerSendMessageToOthers(messageType, message as T);
        }

        public void RegisterServerMessageHandler(NetMessageType messageType, NetworkMessageDelegate handler)
        {
            // Adapts the handler to the NetworkMessageDelegate shape, with the local server
            // connection as the message's connection.
            serverHandlers[messageType] = message => handler(new NetworkMessage((short)messageType, NetworkServer.localConnection, message));
        }

        public void UnRegisterServerMessageHandler(NetMessageType messageType)
        {
            serverHandlers.Remove(messageType);
        }

        public NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType messageType, Action<BaseNetMessage> handler) where T : BaseNetMessage
        {
            if (!clientHandlers.TryGetValue(messageType, out Dictionary<int, Action<BaseNetMessage>> handlers))
            {
                clientHandlers[messageType] = handlers = new Dictionary<int, Action<BaseNetMessage>>();
            }

            var networkMessageId = new NetworkMessageID(messageType, ++lastHandlerId);
            // The handler receives message as T, so a message of another class arrives as null.
            handlers[networkMessageId.Id] = message => handler(message as T);
            return networkMessageId;
        }

        public void UnRegisterClientMessageHandler(NetworkMessageID networkMessageId)
        {
            // A null id or an unknown type is ignored; the per-type dictionary is kept even when
            // it becomes empty.
            if (networkMessageId != null && clientHandlers.TryGetValue(networkMessageId.MessageType, out Dictionary<int, Action<BaseNetMessage>> handlers))
            {
                handlers.Remove(networkMessageId.Id);
            }
        }

        public void ClientSendMessageToServer(NetMessageType messageType, BaseNetMessage message)
        {
            // With no server handler, the message is dropped with a warning rather than queued.
            if (!serverHandlers.TryGetValue(messageType, out Action<BaseNetMessage> handler))
            {
                Debug.LogWarning($"[NetworkMessageService] The server has no handler for message {messageType}");
                return;
            }

            handler(message);
        }

        public void ClientSendMessageToServer(NetMessageType messageType)
        {
            // A message with no content is sent as an EmptyNetMessage.
            ClientSendMessageToServer(messageType, new EmptyNetMessage());
        }

        public void ClientSendErrorMessage(NetError error)
        {
            // Errors go only to local onNetError subscribers.
            onNetError?.Invoke(error);
        }

        public void ServerSendMessageToOthers(NetMessageType messageType, BaseNetMessage message)
        {
            if (!clientHandlers.TryGetValue(messageType, out Dictionary<int, Action<BaseNetMessage>> handlers))
            {
                return;
            }

            // ToList copies the handlers first, so a handler that registers or unregisters during
            // the broadcast does not disturb the loop.
            foreach (Action<BaseNetMessage> handler in handlers.Values.ToList())
            {
                handler(message);
            }
        }

        public void ServerSendMessageToClient(NetworkConnection connection, NetMessageType messageType, BaseNetMessage message)
        {
            // Reaches the same handlers as a broadcast: every client handler for the type.
            ServerSendMessageToOthers(messageType, message);
        }
    }
}
