// Stand-in for the UGUI MiniMap asset (Lovatto Studio): bl_MMItemInfo, what a minimap item is made from: the object
// that it follows on the map.
using UnityEngine;

[System.Serializable]
public class bl_MMItemInfo
{
    public Transform Target;
}
