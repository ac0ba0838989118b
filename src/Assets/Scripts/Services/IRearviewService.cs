using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Rear-view cameras, with the left and right mirrors switched on or off separately.
    /// </summary>
    public interface IRearviewService
    {
        IEnumerable<Camera> GetRearviewCameras();

        void SwitchLeftRearviews(bool enabled);

        void SwitchRightRearviews(bool enabled);
    }
}
