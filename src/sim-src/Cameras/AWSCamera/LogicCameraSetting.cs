/*
 * An asset that configures one logic camera: its kind, the layers it renders with a camera count
 * for each, per-screen placement overrides, field of view, viewport, audio source and
 * antialiasing. NumberOfCameras derives the camera count from the first layer entry of environment
 * type, and otherwise falls back to one camera per screen configuration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace TellaDor.Services
{
    [CreateAssetMenu(fileName = "LogicCameraSetting.asset", menuName = "Camera/Logic Camera Setting")]
    public class LogicCameraSetting : ScriptableObject
    {
        [System.Serializable]
        public class CameraLayerNumberCameras
        {
            public LogicCameraLayer layer;
            /// <summary>
            /// Cameras to create for this layer; for the environment layer, this is the value
            /// NumberOfCameras returns.
            /// </summary>
            public int numberOfCameras = 1;
            public string tag;
            public List<ScreenConfiguration.ScreenPosition> positionsToOverride = new List<ScreenConfiguration.ScreenPosition>();
        }

        [System.Serializable]
        public class CameraScreenConfiguration
        {
            public ScreenConfiguration.ScreenPosition Location = ScreenConfiguration.ScreenPosition.Main;
            public bool overridePosition;
            public Vector3 positionTransform;
            public bool overrideRotation;
            public Vector3 rotation;
            public bool overrideFOV;
            public float FOV = 60f;
            public bool overrideAspect;
            public float aspect = 16f / 9f;
            public bool overrideFrustum;
            public float horizontalFrustum;
            public float verticalFrustum;
        }

        [System.Serializable]
        public class AntialiasingConfiguration
        {
            public PostProcessLayer.Antialiasing antiAliasingMode;
            /// <summary>
            /// Created with the object, so each mode's settings exist whichever mode is picked.
            /// </summary>
            public TemporalAntialiasing TemporalAntialiasing = new TemporalAntialiasing();
            public FastApproximateAntialiasing FastApproximateAntialiasing = new FastApproximateAntialiasing();
            public SubpixelMorphologicalAntialiasing SubpixelMorphologicalAntialiasing = new SubpixelMorphologicalAntialiasing();
        }

        public LOGIC_CAMERAS CameraType;
        public List<CameraLayerNumberCameras> CameraLayersWithNumber = new List<CameraLayerNumberCameras>();
        public List<CameraScreenConfiguration> ScreenConfigurations = new List<CameraScreenConfiguration>();
        public float FieldOfView = 60f;
        public bool IsGlobalViewport;
        public bool IncludeAudioSource = true;
        public ScreenConfiguration.ScreenPosition AudioSourcePosition = ScreenConfiguration.ScreenPosition.Main;
        public AntialiasingConfiguration AntialiasingConfig = new AntialiasingConfiguration();

        public int NumberOfCameras
        {
            get
            {
                // Entries with no layer asset are skipped instead of throwing, and only the first
                // environment entry counts if there are several.
                var environment = CameraLayersWithNumber.FirstOrDefault(l => l.layer != null && l.layer.LayerType == LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT);
                // Example: with no environment entry and three screen configurations this gives 3;
                // an environment entry with numberOfCameras 2 gives 2, whatever the screens.
                return environment != null ? environment.numberOfCameras : ScreenConfigurations.Count;
            }
        }
    }
}
