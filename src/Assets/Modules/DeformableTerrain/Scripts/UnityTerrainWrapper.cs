using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>A Unity terrain that a deformable terrain stands in for: its native terrain stays hidden unless it is asked to show.</summary>
    public class UnityTerrainWrapper : MonoBehaviour
    {
        /// <summary>Shows or hides the Unity terrain on this object.</summary>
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
