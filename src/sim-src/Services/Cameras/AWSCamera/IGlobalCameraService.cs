/*
 * Screen layout helpers: the total width or height of a set of screen positions, and setting a
 * camera's display and viewport rect for a position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public interface IGlobalCameraService : IGlobalService
    {
        float FullWidth(List<ScreenConfiguration.ScreenPosition> screenPositions);
        float FullHeight(List<ScreenConfiguration.ScreenPosition> screenPositions);
        void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position);
        void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isGlobalViewport);
    }
}
