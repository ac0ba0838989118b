/*
 * Loads a prefab by name from Resources and returns it only when it has a NetworkIdentity; a null
 * manager or an empty name gives null.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public static class NetworkManagerUtils
    {
        public static GameObject GetPrefabByName(SimNetworkManager networkManager, string prefabName)
        {
            if (networkManager == null || string.IsNullOrEmpty(prefabName))
                return null;
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            return prefab != null && prefab.GetComponent<NetworkIdentity>() != null ? prefab : null;
        }
    }
}
