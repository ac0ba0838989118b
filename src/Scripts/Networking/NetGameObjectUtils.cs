/*
 * Helpers for networked GameObjects. IsNetGameObject checks for a NetworkIdentity component looked
 * up by type name, and IsRuntimeNetObject additionally needs that identity's netId to be
 * non-empty. AddNetChild adds a NetworkTransformChild to the root that targets the child's
 * transform.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class NetGameObjectUtils
{
    public static bool IsNetGameObject(GameObject go)
    {
        return ObjectUtil.IsNotNull(go) && ObjectUtil.IsNotNull(go.GetComponent("NetworkIdentity"));
    }

    public static bool IsRuntimeNetObject(GameObject go)
    {
        NetworkIdentity identity = ObjectUtil.IsNotNull(go) ? go.GetComponent<NetworkIdentity>() : null;
        return ObjectUtil.IsNotNull(identity) && !identity.netId.IsEmpty();
    }

    public static NetworkTransformChild AddNetChild(GameObject netRoot, GameObject child, bool enabled)
    {
        // Each call adds a new component to the root, so one root can carry several children.
        NetworkTransformChild netChild = netRoot.AddComponent<NetworkTransformChild>();
        netChild.target = child.transform;
        netChild.enabled = enabled;
        return netChild;
    }
}
