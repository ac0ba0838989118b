// Stand-in for the old UNet networking (UnityEngine.Networking): the base of the networked behaviours. One host
// process is server and client at once: a [Command] or [ClientRpc] method runs where it is called (no weaver sends it),
// a [SyncVar] is the value itself, and the behaviour reads its network state from its object's NetworkIdentity.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { public int channel; }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { public int channel; }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute { public string hook; }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetworkSettingsAttribute : Attribute { public int channel; public float sendInterval = 0.1f; }

    [RequireComponent(typeof(NetworkIdentity))]
    public partial class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity;
        NetworkIdentity Identity => identity ? identity : (identity = GetComponent<NetworkIdentity>());

        public bool isServer => Identity && Identity.isServer;
        public bool isClient => Identity && Identity.isClient;
        public bool hasAuthority => Identity && Identity.hasAuthority;
        public NetworkInstanceId netId => Identity ? Identity.netId : default;

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void PreStartClient() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnNetworkDestroy() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }
}
