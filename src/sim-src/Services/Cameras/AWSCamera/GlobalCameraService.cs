/*
 * Places cameras by screen position in one of two ways. Each position can get its own display,
 * numbered in order of first use. Otherwise, global-viewport cameras share display 0 as equal
 * side-by-side strips, ordered by when each position was first seen. The position-to-display map
 * and the strip order never shrink; a camera leaves the strip set only when it is switched to a
 * full viewport.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public class GlobalCameraService : IGlobalCameraService
    {
        private readonly Dictionary<ScreenConfiguration.ScreenPosition, int> displays = new Dictionary<ScreenConfiguration.ScreenPosition, int>();
        private readonly List<ScreenConfiguration.ScreenPosition> viewportOrder = new List<ScreenConfiguration.ScreenPosition>();
        private readonly Dictionary<Camera, ScreenConfiguration.ScreenPosition> viewportCameras = new Dictionary<Camera, ScreenConfiguration.ScreenPosition>();

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public void GlobalInitialization()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Counts distinct positions, with a floor of 1: for [A, A, B] this gives 2 × Screen.width,
        /// and for an empty list it gives Screen.width.
        /// </summary>
        public float FullWidth(List<ScreenConfiguration.ScreenPosition> screenPositions)
        {
            return Screen.width * Mathf.Max(1, new HashSet<ScreenConfiguration.ScreenPosition>(screenPositions).Count);
        }

        public float FullHeight(List<ScreenConfiguration.ScreenPosition> screenPositions)
        {
            return Screen.height;
        }

        public void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position)
        {
            // A new position takes the next index, so the first is display 0 and the second is
            // display 1; a repeated position reuses its index.
            if (!displays.TryGetValue(position, out int display))
            {
                displays[position] = display = displays.Count;
            }

            camera.targetDisplay = display;
        }

        public void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isGlobalViewport)
        {
            if (!isGlobalViewport)
            {
                viewportCameras.Remove(camera);
                camera.rect = new Rect(0f, 0f, 1f, 1f);
                return;
            }

            if (!viewportOrder.Contains(position))
            {
                viewportOrder.Add(position);
            }

            viewportCameras[camera] = position;
            // Every registered camera is laid out again because the strip width depends on the
            // count: with A, B and C seen, the width is 1/3 and a camera at B starts at x = 1/3.
            // Destroyed cameras are skipped but keep their entry.
            float width = 1f / viewportOrder.Count;
            foreach (KeyValuePair<Camera, ScreenConfiguration.ScreenPosition> entry in viewportCameras)
            {
                if (entry.Key != null)
                {
                    entry.Key.rect = new Rect(viewportOrder.IndexOf(entry.Value) * width, 0f, width, 1f);
                }
            }
            camera.targetDisplay = 0;
        }
    }
}
