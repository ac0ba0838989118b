using UnityEngine;
using UnityEngine.Networking;

/// <summary>Helpers for the game objects that the network spawns and syncs.</summary>
public static class NetGameObjectUtils
{
    /// <summary>True when the game object (or prefab) carries a NetworkIdentity, so that it has to be spawned through the network.</summary>
    public static bool IsNetGameObject(GameObject go)
    {
        return ObjectUtil.IsNotNull(go) && ObjectUtil.IsNotNull(go.GetComponent("NetworkIdentity"));
    }

    /// <summary>True when the game object has been spawned on the network while the program runs.</summary>
    public static bool IsRuntimeNetObject(GameObject go)
    {
        NetworkIdentity identity = ObjectUtil.IsNotNull(go) ? go.GetComponent<NetworkIdentity>() : null;
        return ObjectUtil.IsNotNull(identity) && !identity.netId.IsEmpty();
    }

    /// <summary>Makes the networked root send the local pose of one of its pieces (enabled: from the start, or when a sync behaviour turns it on).</summary>
    public static NetworkTransformChild AddNetChild(GameObject netRoot, GameObject child, bool enabled)
    {
        NetworkTransformChild netChild = netRoot.AddComponent<NetworkTransformChild>();
        netChild.target = child.transform;
        netChild.enabled = enabled;
        return netChild;
    }
}
