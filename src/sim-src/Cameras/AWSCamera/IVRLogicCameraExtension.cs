using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>What a logic camera has for virtual reality: the camera that draws the HUD for both eyes, and where the HUD hangs.</summary>
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
        Transform HudPivot { get; }
    }
}
