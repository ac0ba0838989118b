using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's screens as the cameras see them: the size of the screens that a logic camera spans, and the
    /// display and viewport of the camera that draws one of them.
    /// </summary>
    public interface IGlobalCameraService : IGlobalService
    {
        float FullWidth(List<ScreenConfiguration.ScreenPosition> screenPositions);
        float FullHeight(List<ScreenConfiguration.ScreenPosition> screenPositions);
        void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position);
        void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isGlobalViewport);
    }
}
