using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_AuxCameraInfo : AbstractHComponentDescriptor
    {
        /// <summary>The view of one of the machine's cameras: the image that shows it and its frame.</summary>
        [Serializable]
        public struct CameraFrameImages
        {
            public RawImage ForkCameraImage;

            public Image ForkFrame;
        }

        public List<CameraFrameImages> AuxCameraFramesImages;
    }
}
