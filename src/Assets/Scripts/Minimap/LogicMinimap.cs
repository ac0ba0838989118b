/*
 * Draws minimap icons for tracked targets. CreateNewItem makes an icon under MMUIRoot, records it
 * with its bl_MMItemInfo and places it; LateUpdate re-places every icon each frame after Update.
 * Place scales the target's X and Z offset from this transform so that MapHalfSize world units
 * reach half of MMUIRoot's size, and turns the icon against the target's yaw.
 */
using System.Collections.Generic;
using TellaDor.HUD.Panels.Map;
using UnityEngine;

namespace minimap
{
    public class LogicMinimap : MonoBehaviour
    {
        public Camera MinimapCamera;

        public float MapHalfSize = 100f;

        public RectTransform MMUIRoot { get; set; }

        public Canvas MapCanvas { get; set; }

        public MinimapDragArea DragArea { get; set; }

        private readonly List<KeyValuePair<bl_MMItemInfo, RectTransform>> items = new List<KeyValuePair<bl_MMItemInfo, RectTransform>>();

        public IEnumerable<KeyValuePair<bl_MMItemInfo, RectTransform>> Items => items;

        /// <summary>
        /// Needs MinimapCamera to be assigned, or a Camera among the children (inactive ones
        /// included).
        /// </summary>
        public void Init()
        {
            if (MinimapCamera == null)
            {
                MinimapCamera = GetComponentInChildren<Camera>(true);
            }

            MinimapCamera.transform.SetParent(transform, false);
            MinimapCamera.transform.localPosition = Vector3.zero;
            // A pitch of 90 degrees points the camera straight down.
            MinimapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }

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
            // Destroyed targets compare equal to null in Unity, so their icons stay where they
            // were and remain listed.
            if (info.Target == null || icon == null)
            {
                return;
            }

            Vector3 offset = info.Target.position - transform.position;
            Vector2 half = MMUIRoot != null ? MMUIRoot.sizeDelta * 0.5f : Vector2.one * MapHalfSize;
            // With MapHalfSize 100 and a 400×400 root, half is (200, 200), so a target 50 m along
            // X and 25 m along Z lands at (100, 50).
            icon.anchoredPosition = new Vector2(offset.x / MapHalfSize * half.x, offset.z / MapHalfSize * half.y);
            // Negating the yaw means a target facing 90 degrees gives an icon rotated by -90 about
            // Z.
            icon.localEulerAngles = new Vector3(0f, 0f, -info.Target.eulerAngles.y);
        }
    }
}
