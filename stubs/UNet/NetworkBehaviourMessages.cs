// Stand-in for the old UNet networking (UnityEngine.Networking): the part of NetworkBehaviour that the weaver's generated
// code calls: the registration of a behaviour's command and RPC handlers by their hash, and the sending of a command or
// RPC message that the generated code has written (length, message type, hash, the object's netId, the arguments). The
// host is server and client at once, so a message is delivered in process: its handler runs on the behaviour of the
// registered class on the object of that netId, reading the arguments back.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public partial class NetworkBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        static readonly Dictionary<int, (Type invokeClass, CmdDelegate handler)> commandHandlers = new Dictionary<int, (Type, CmdDelegate)>();
        static readonly Dictionary<int, (Type invokeClass, CmdDelegate handler)> rpcHandlers = new Dictionary<int, (Type, CmdDelegate)>();

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func) => commandHandlers[cmdHash] = (invokeClass, func);

        protected static void RegisterRpcDelegate(Type invokeClass, int rpcHash, CmdDelegate func) => rpcHandlers[rpcHash] = (invokeClass, func);

        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName) => Deliver(commandHandlers, writer, cmdName);

        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName) => Deliver(rpcHandlers, writer, rpcName);

        static void Deliver(Dictionary<int, (Type invokeClass, CmdDelegate handler)> handlers, NetworkWriter writer, string name)
        {
            var reader = new NetworkReader(writer);
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId netId = reader.ReadNetworkId();
            GameObject target = NetworkServer.FindLocalObject(netId);
            if (!handlers.TryGetValue(hash, out var entry) || !target)
            {
                Debug.LogWarning("Found no behaviour for incoming " + name + " on netId " + netId);
                return;
            }
            entry.handler((NetworkBehaviour)target.GetComponent(entry.invokeClass), reader);
        }
    }
}
