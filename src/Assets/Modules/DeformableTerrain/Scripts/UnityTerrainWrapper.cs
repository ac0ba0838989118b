/*
 * Exposes the enabled state of the Terrain component on the same GameObject, looked up on every
 * access. With no Terrain the getter reads false and the setter does nothing.
 */
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    public class UnityTerrainWrapper : MonoBehaviour
    {
        public bool ShowNativeTerrain
        {
            get
            {
                Terrain nativeTerrain = GetComponent<Terrain>();
                return nativeTerrain != null && nativeTerrain.enabled;
            }
            set
            {
                Terrain nativeTerrain = GetComponent<Terrain>();
                if (nativeTerrain != null)
                    nativeTerrain.enabled = value;
            }
        }
    }
}
