using TellaDor.HUD.Services;
using TellaDor.Utils;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    ///<summary>
    /// Descriptor of the rear camera frames shown at different view ports of the simulator HUD.
    ///</summary>
    public class HDES_RearCameraInfo : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Auxiliary structure to store the information of the monitor, the camera image and the fork image
        /// so that they can be used as needed. 
        /// </summary>
        [System.Serializable]
        public struct CameraFrameInfo
        {
            public RectTransform ForkFrame;
            public UnityEngine.UI.RawImage ForkCameraImage;
            /// <summary>
            /// Plain int; nothing here checks it against the monitors that exist.
            /// </summary>
            public int MonitorIndex;
        }

        /// <summary>
        /// Each entry links one fork frame and camera image to a monitor index; the list may be
        /// empty.
        /// </summary>
        [Header("Fork Frames Images")]
        public List<CameraFrameInfo> RearCameraFramesImages;
    }
}
