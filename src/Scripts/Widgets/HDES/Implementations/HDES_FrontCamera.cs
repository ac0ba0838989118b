/*
 * Holds a list of the camera and frame image pairs defined in HDES_AuxCameraInfo.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public class HDES_FrontCamera : AbstractHComponentDescriptor
    {
        public List<HDES_AuxCameraInfo.CameraFrameImages> FrontCameraFramesImages;
    }
}
