using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public static class NetworkManagerUtils
    {
        /// <summary>The prefab of that name that the network spawns (a prefab of the resources with its network identity);
        /// null without a network, or where there is none.</summary>
        public static GameObject GetPrefabByName(SimNetworkManager networkManager, string prefabName)
        {
            if (networkManager == null || string.IsNullOrEmpty(prefabName))
                return null;
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            return prefab != null && prefab.GetComponent<NetworkIdentity>() != null ? prefab : null;
        }
    }
}
