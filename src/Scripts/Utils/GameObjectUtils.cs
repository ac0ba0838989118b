using TellaDor.Services.Replay;
using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>True when the replay records the game object: it has a ReplayIdentity.</summary>
    public static bool IsReplayObject(GameObject go)
    {
        return ObjectUtil.IsNotNull(go.GetComponent<ReplayIdentity>());
    }
}
