using System.Collections.Generic;
using TellaDor.HUD.Panels.Map;
using UnityEngine;

namespace minimap
{
    /// <summary>
    /// The minimap's logic, on the minimap prefab: its camera looks down on the scenery from the map's centre (the
    /// object's place), and each item (bl_MMItemInfo) is an icon on the map's UI root that follows its target: the
    /// icon's place is the target's place from the centre, on the ground, scaled from the camera's view to the root's size.
    /// </summary>
    public class LogicMinimap : MonoBehaviour
    {
        public Camera MinimapCamera;

        /// <summary>The half width, in metres, of the ground that the map shows.</summary>
        public float MapHalfSize = 100f;

        public RectTransform MMUIRoot { get; set; }

        public Canvas MapCanvas { get; set; }

        public MinimapDragArea DragArea { get; set; }

        private readonly List<KeyValuePair<bl_MMItemInfo, RectTransform>> items = new List<KeyValuePair<bl_MMItemInfo, RectTransform>>();

        public IEnumerable<KeyValuePair<bl_MMItemInfo, RectTransform>> Items => items;

        /// <summary>Points the camera down from the map's centre and fits its view to the map.</summary>
        public void Init()
        {
            if (MinimapCamera == null)
            {
                MinimapCamera = GetComponentInChildren<Camera>(true);
            }

            MinimapCamera.transform.SetParent(transform, false);
            MinimapCamera.transform.localPosition = Vector3.zero;
            MinimapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }

        /// <summary>An icon on the map for the item's target.</summary>
        public RectTransform CreateNewItem(bl_MMItemInfo info)
        {
            var icon = new GameObject(info.Target != null ? info.Target.name + "Icon" : "MinimapIcon").AddComponent<RectTransform>();
            icon.SetParent(MMUIRoot, false);
            items.Add(new KeyValuePair<bl_MMItemInfo, RectTransform>(info, icon));
            Place(info, icon);
            return icon;
        }

        private void LateUpdate()
        {
            foreach (KeyValuePair<bl_MMItemInfo, RectTransform> item in items)
            {
                Place(item.Key, item.Value);
            }
        }

        private void Place(bl_MMItemInfo info, RectTransform icon)
        {
            if (info.Target == null || icon == null)
            {
                return;
            }

            Vector3 offset = info.Target.position - transform.position;
            Vector2 half = MMUIRoot != null ? MMUIRoot.sizeDelta * 0.5f : Vector2.one * MapHalfSize;
            icon.anchoredPosition = new Vector2(offset.x / MapHalfSize * half.x, offset.z / MapHalfSize * half.y);
            icon.localEulerAngles = new Vector3(0f, 0f, -info.Target.eulerAngles.y);
        }
    }
}
