/*
 * True when the object carries a ReplayIdentity; destroyed components count as absent.
 */
using TellaDor.Services.Replay;
using UnityEngine;

public static class GameObjectUtils
{
    public static bool IsReplayObject(GameObject go)
    {
        return ObjectUtil.IsNotNull(go.GetComponent<ReplayIdentity>());
    }
}
