/*
 * Descriptor that lists pairs of camera image and frame image; the serializable pair struct is
 * also reused by HDES_FrontCamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_AuxCameraInfo : AbstractHComponentDescriptor
    {
        [Serializable]
        public struct CameraFrameImages
        {
            public RawImage ForkCameraImage;

            public Image ForkFrame;
        }

        public List<CameraFrameImages> AuxCameraFramesImages;
    }
}
