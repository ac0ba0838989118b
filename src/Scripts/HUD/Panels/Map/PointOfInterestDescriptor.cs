/*
 * Component holding one bl_MMItemInfo reference.
 */
using UnityEngine;

namespace TellaDor.HUD.Panels.Map
{
    public class PointOfInterestDescriptor : MonoBehaviour
    {
        public bl_MMItemInfo ItemInfo;
    }
}
