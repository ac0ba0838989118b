using UnityEngine;

/// <summary>Game object helpers.</summary>
public static class GameObjectExtensions
{
    /// <summary>The game object's component of type T, added when it has none.</summary>
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }
}
