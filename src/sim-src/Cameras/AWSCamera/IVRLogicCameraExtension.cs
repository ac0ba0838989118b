/*
 * Exposes a VR HUD camera and the transform that the HUD pivots around.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface IVRLogicCameraExtension
    {
        Camera VRHudCamera { get; }
        Transform HudPivot { get; }
    }
}
