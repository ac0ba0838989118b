using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>The rearview mirrors of the trainee's vehicle: their cameras, and switching the left or right ones on and off.</summary>
    public interface IRearviewService
    {
        IEnumerable<Camera> GetRearviewCameras();

        void SwitchLeftRearviews(bool enabled);

        void SwitchRightRearviews(bool enabled);
    }
}
