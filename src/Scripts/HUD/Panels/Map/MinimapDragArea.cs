using UnityEngine;

namespace TellaDor.HUD.Panels.Map
{
    /// <summary>The area of the minimap's panel where the map is dragged (the minimap's logic holds it).</summary>
    public class MinimapDragArea : MonoBehaviour
    {
    }
}
