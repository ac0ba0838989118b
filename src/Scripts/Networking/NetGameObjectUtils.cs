using UnityEngine;

/// <summary>Helpers for the game objects that the network spawns and syncs.</summary>
public static class NetGameObjectUtils
{
    /// <summary>True when the game object (or prefab) carries a NetworkIdentity, so that it has to be spawned through the network.</summary>
    public static bool IsNetGameObject(GameObject go)
    {
        return ObjectUtil.IsNotNull(go) && ObjectUtil.IsNotNull(go.GetComponent("NetworkIdentity"));
    }
}
