using UnityEngine;

namespace TellaDor.HUD.Panels.Map
{
    /// <summary>A point of interest of the scenery that the minimap shows with its icon.</summary>
    public class PointOfInterestDescriptor : MonoBehaviour
    {
        public bl_MMItemInfo ItemInfo;
    }
}
