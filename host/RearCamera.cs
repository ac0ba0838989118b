/*
 * Adds a rear camera to the truck, shows its picture on a panel of the truck's screen, and logs
 * when the panel's frame is shown or hidden. Register changes the loaded truck prefabs: it adds a
 * camera to the physics object as its one aux camera, puts the rear camera component and its input
 * module on the root, and adds a panel through the HUD. Panel builds the image and the frame that
 * HDES_AuxCameraInfo takes, with a FrameLog watching the frame.
 */
using System.Collections.Generic;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Input;

namespace Host
{
    public static class RearCamera
    {
        public const string TruckScreen = "HUD/" + Vehicles.Truck + "/Panels";

        public static void Register()
        {
            var root = Resources.Load<GameObject>("Vehicles/" + Vehicles.Truck + "/Root");
            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Truck + "/Physics");
            var camera = new GameObject("RearCamera");
            camera.transform.SetParent(physics.transform, false);
            camera.transform.localPosition = new Vector3(0f, 3f, -5f);
            // The camera sits 3 m up and 5 m behind the physics origin, turned 180 degrees to look
            // backward.
            camera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            var aux = physics.AddComponent<AuxCamerasDescriptor>();
            aux.AuxCameras = new List<AuxCameraInfo> { new AuxCameraInfo { AuxCamera = camera.AddComponent<Camera>() } };
            root.AddComponent<RearCameraComponent>();
            Vehicles.AddInputModules(root, new RearCameraInput());

            Hud.AddPanels(TruckScreen, screen =>
            {
                var (panel, images) = Panel(screen, "RearCamera", "Rear camera on the truck's screen");
                panel.AddComponent<HDES_AuxCameraInfo>().AuxCameraFramesImages = new List<HDES_AuxCameraInfo.CameraFrameImages> { images };
                panel.AddComponent<HCOM_AuxCameraController>();
            });
        }

        // An aux camera's panel on a screen: its image and its frame, which the log tells shown or hidden
        internal static (GameObject, HDES_AuxCameraInfo.CameraFrameImages) Panel(GameObject screen, string name, string view)
        {
            var panel = new GameObject(name);
            panel.transform.SetParent(screen.transform, false);
            var image = new GameObject("Image").AddComponent<RawImage>();
            image.transform.SetParent(panel.transform, false);
            var frame = new GameObject("Frame").AddComponent<Image>();
            frame.transform.SetParent(panel.transform, false);
            var log = panel.AddComponent<FrameLog>();
            log.frame = frame.gameObject;
            log.view = view;
            return (panel, new HDES_AuxCameraInfo.CameraFrameImages { ForkCameraImage = image, ForkFrame = frame });
        }

        public class FrameLog : MonoBehaviour
        {
            public GameObject frame;
            public string view;
            /// <summary>
            /// shown starts true, so the first line comes when the frame is first found inactive;
            /// after that, each switch logs on or off.
            /// </summary>
            bool shown = true;

            /// <summary>
            /// LateUpdate runs after every Update of the frame, so it sees the frame's state as
            /// that frame's scripts left it.
            /// </summary>
            void LateUpdate()
            {
                if (frame.activeSelf == shown)
                    return;
                shown = frame.activeSelf;
                Debug.Log(view + ": " + (shown ? "on" : "off"));
            }
        }
    }
}
