using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_MinimapPanel : AbstractHComponentDescriptor
    {
        /// <summary>The panel's root, with the canvas group that shows and hides it.</summary>
        public GameObject RootPanel;

        /// <summary>The map's background: the UI root of the map's icons.</summary>
        public RectTransform Background;

        public Canvas miniMapCanvas;

        public GameObject DragArea;
    }
}
