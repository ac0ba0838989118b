/*
 * Holds references to a root panel, a background RectTransform, a Canvas and a drag-area object.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_MinimapPanel : AbstractHComponentDescriptor
    {
        public GameObject RootPanel;

        public RectTransform Background;

        public Canvas miniMapCanvas;

        public GameObject DragArea;
    }
}
