/*
 * Builds the camera templates, shared camera settings and scene helpers that the camera service
 * installers and vehicle setup use. Register turns named prefabs into camera templates. It builds
 * two logic camera variants, each with a PlayMaker FSM, and creates one VehicleCameraSettings, all
 * kept in static fields. Installer and TrainingManagerInstaller only copy those fields onto
 * installer components, so Register has to run before them. The other public helpers add pivots, a
 * bucket target, a pivot label, a transparent cab or a rear camera controller to objects they are
 * given. The nested MonoBehaviours write camera, view and cab fade changes to the debug log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Perception;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace Host
{
    public static class Cameras
    {
        /// <summary>
        /// Templates that Register fills and the installers hand out; they stay null until Register
        /// runs.
        /// </summary>
        static GameObject logicCamera, loaderCamera, environmentCamera, globalCamera, passengerCamera;
        static VehicleCameraSettings settings;

        /// <summary>
        /// Each prefab returned by the delegate is changed in place by the calls below and then
        /// stored, so the delegate decides which object every template is.
        /// </summary>
        public static void Register(System.Func<string, GameObject> prefab)
        {
            environmentCamera = CameraTemplate(prefab("EnvironmentCamera"));
            environmentCamera.AddComponent<UserBehavior>();
            globalCamera = CameraTemplate(prefab("GlobalCamera"));
            passengerCamera = CameraTemplate(prefab("PassengerCamera"));
            // Both logic cameras come from LogicCamera and differ only in their PARENT state: the
            // wheel loader's uses the AGX follow action instead of a plain SetParent.
            logicCamera = LogicCamera(prefab("LogicCamera"), false);
            loaderCamera = LogicCamera(prefab("WheelLoaderLogicCamera"), true);
            settings = Settings();
        }

        public static CameraServicesInstaller Installer(GameObject context, string machine)
        {
            var installer = context.AddComponent<CameraServicesInstaller>();
            // Only the wheel loader gets the bucket-following logic camera; every other machine
            // string gets the plain one.
            installer.LogicCameraTemplate = machine == Vehicles.WheelLoader ? loaderCamera : logicCamera;
            installer.EnvironmentCameraTemplate = environmentCamera;
            installer.GlobalCameraTemplate = globalCamera;
            installer.PassengerCameraTemplate = passengerCamera;
            installer.CameraSettings = settings;
            return installer;
        }

        public static TrainingManagerCameraInstaller TrainingManagerInstaller(GameObject context)
        {
            var installer = context.AddComponent<TrainingManagerCameraInstaller>();
            // The training manager always gets the plain logic camera, whatever the machine.
            installer.LogicCameraTemplate = logicCamera;
            return installer;
        }

        public static void AddPivots(GameObject cameraPivot)
        {
            var chassis = cameraPivot.transform.Find("FakeVehicle/Chassis");
            // When the object holds a FakeVehicle/Chassis, the pivots go on the chassis so that
            // they move with it; otherwise they go on the object itself.
            if (chassis != null) cameraPivot = chassis.gameObject;
            Pivot(cameraPivot, "DriverSeat", PIVOT_TYPE.DRIVING, new Vector3(-1.2f, 4.3f, 2.5f), Vector3.zero);
            // The Behind pivot sits 9 m up and 18 m back in local space, pitched 15 degrees about
            // x, while DriverSeat has no rotation.
            Pivot(cameraPivot, "Behind", PIVOT_TYPE.EXTERNAL, new Vector3(0f, 9f, -18f), new Vector3(15f, 0f, 0f));
        }

        public static CameraScenerySetting ScenerySetting()
        {
            var setting = ScriptableObject.CreateInstance<CameraScenerySetting>();
            setting.CullDistances = ScriptableObject.CreateInstance<LogicCameraLayerCullDistanceScriptable>();
            // Each cull distance array gets 32 entries, one per Unity layer, and the three assets
            // are separate instances.
            setting.CullDistances.cullDistances = new float[32];
            setting.LowVisibilityCullDistances = ScriptableObject.CreateInstance<LogicCameraLayerCullDistanceScriptable>();
            setting.LowVisibilityCullDistances.cullDistances = new float[32];
            var distances = ScriptableObject.CreateInstance<CullingDistance>();
            distances.cullDistances = new float[32];
            setting.DistancesToUse.Add(distances);
            return setting;
        }

        public static void FollowBucket(GameObject physics)
        {
            // Unlike AddPivots, there is no null check here: the object must contain
            // FakeVehicle/Chassis with a DriverSeat child, or the next line throws.
            var chassis = physics.transform.Find("FakeVehicle/Chassis");
            chassis.Find("DriverSeat").gameObject.AddComponent<CameraPivotDescritor>();
            var bucket = new GameObject("RaisedBucket");
            bucket.transform.SetParent(chassis, false);
            // The bucket target is 6 m up and 8 m ahead of the chassis origin, and the follower is
            // pointed at its own transform.
            bucket.transform.localPosition = new Vector3(0f, 6f, 8f);
            bucket.AddComponent<VehicleDynamics.Descriptors.Algoryx.CameraFollowerDescriptor>().CameraTarget = bucket.transform;
        }

        public static void PivotLabel(GameObject screen)
        {
            var panel = new GameObject("CameraName");
            panel.transform.SetParent(screen.transform, false);
            var label = new GameObject("Label").AddComponent<UnityEngine.UI.Text>();
            label.transform.SetParent(panel.transform, false);
            // The listener is set for the DRIVING logic camera and gets the label and its panel.
            var listener = screen.AddComponent<CameraPivotListener>();
            listener.LogicCameraType = LOGIC_CAMERAS.DRIVING;
            listener.labelCameraId = label;
            listener.camNumberPanel = panel;
        }

        public static void TransparentCab(GameObject physics)
        {
            var pillars = new Material(Shader.Find("Standard")) { name = "CabPillars" };
            foreach (var property in new[] { "_Mode", "_SrcBlend", "_DstBlend", "_ZWrite" })
                pillars.SetFloat(property, 0f);
            var cab = new GameObject("Cab");
            cab.transform.SetParent(physics.transform, false);
            var renderer = cab.AddComponent<MeshRenderer>();
            // The renderer gets a copy of the reference material, so the descriptor receives two
            // distinct materials: the mesh's and the reference.
            renderer.sharedMaterials = new[] { new Material(pillars) };
            var descriptor = physics.AddComponent<TransparentPiecesDescriptor>();
            // Vehicles.SetField fills the descriptor's fields by name, so both names must match
            // the descriptor's fields.
            Vehicles.SetField(descriptor, "_targetMeshes", new List<MeshRenderer> { renderer });
            Vehicles.SetField(descriptor, "_referenceMaterials", new List<Material> { pillars });
            cab.AddComponent<FadeLog>();
        }

        public class FadeLog : MonoBehaviour
        {
            /// <summary>
            /// Starts at -1 so that the first LateUpdate logs the current queue, and later frames
            /// log only when the queue changes.
            /// </summary>
            int queue = -1;

            void LateUpdate()
            {
                var material = GetComponent<MeshRenderer>().materials[0];
                if (material.renderQueue == queue)
                    return;
                queue = material.renderQueue;
                // Reports the first material's name, whether its _ALPHABLEND_ON keyword is on, and
                // its render queue.
                Debug.Log(string.Format("Cab {0} {1} (render queue {2})", material.name, material.IsKeywordEnabled("_ALPHABLEND_ON") ? "fades" : "opaque", queue));
            }
        }

        /// <summary>
        /// Creates a child named by id at the given local pose, with a Pivot whose Id equals that
        /// name and whose type list gets the given type.
        /// </summary>
        static void Pivot(GameObject parent, string id, PIVOT_TYPE type, Vector3 position, Vector3 rotation)
        {
            var go = new GameObject(id);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            go.transform.localEulerAngles = rotation;
            var pivot = go.AddComponent<Pivot>();
            pivot.Id = id;
            pivot.PivotTypes.Add(new PivotTypeIsUsed { Type = type });
        }

        static GameObject CameraTemplate(GameObject go)
        {
            go.AddComponent<Camera>();
            return go;
        }

        // The logic camera: its cameras' and canvas' roots, its perception, and its FSM, whose variables the logic
        // camera sets before it sends the behaviour's event: the camera sits at the pivot (and looks around by the
        // driver's input), follows the target from behind, or copies the target's place.
        static GameObject LogicCamera(GameObject go, bool followBucket)
        {
            // Empty Cameras and Canvas children are added under the logic camera.
            new GameObject("Cameras").transform.SetParent(go.transform, false);
            new GameObject("Canvas").transform.SetParent(go.transform, false);
            go.AddComponent<CameraPerceptionController>();
            go.AddComponent<LogicCamera>();
            var playMaker = go.AddComponent<PlayMakerFSM>();
            playMaker.FsmName = "LogicCamera";
            var fsm = playMaker.Fsm;
            var variables = playMaker.FsmVariables;
            variables.GetFsmBool("EnableInputs");
            var enableBehaviours = variables.GetFsmBool("EnableBehaviours");
            // EnableBehaviours starts true, and the same variable is handed to the rotation action
            // below.
            enableBehaviours.Value = true;
            var target = variables.GetFsmGameObject("BehaviourTarget");
            var pivot = variables.GetFsmGameObject("BehaviourPivot");
            var data = variables.GetFsmObject("BehaviourData");

            fsm.AddState("Idle");
            // State names are the enum names, and the global transitions added below use the same
            // names as events. Sending the event named after a behaviour therefore enters its
            // state from any state.
            fsm.AddState(CAMERA_BEHAVIOUR.PARENT.ToString(),
                followBucket
                    ? new AGXDriverCameraFollowBehaviourAction { Parent = pivot, ResetLocalPosition = true, ResetLocalRotation = true, timeSmooth = 20f }
                    : (FsmStateAction)new SetParent { parent = pivot, resetLocalPosition = true, resetLocalRotation = true },
                new CameraRotationByInputAction { RotationSmoothness = 4f, RotationLimitLeft = 70f, RotationLimitRight = 70f, EnableBehaviour = enableBehaviours });
            fsm.AddState(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW.ToString(),
                new SetParent(),
                new CrashCameraSmoothAction { targetObject = target, Distance = 15f, Height = 6f, RotationDamping = 3f, HeightDamping = 2f });
            fsm.AddState(CAMERA_BEHAVIOUR.CLONE_TRANSFORM.ToString(),
                new SetParent(),
                new CloneCameraAction { cameraBehaviourData = data });
            // Only these three behaviours get a transition; Idle has none leading to it.
            foreach (var behaviour in new[] { CAMERA_BEHAVIOUR.PARENT, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, CAMERA_BEHAVIOUR.CLONE_TRANSFORM })
                fsm.AddGlobalTransition(behaviour.ToString(), behaviour.ToString());
            go.AddComponent<FsmInjector>();
            go.AddComponent<CameraTransparencyManager>();
            go.AddComponent<ViewLog>();
            go.AddComponent<CamerasLog>();
            return go;
        }

        // The driving camera: two environment cameras, the front one on the main screen and the rear one on the dashboard;
        // and the behaviours that the camera FSM runs.
        public static LogicCameraSetting[] Instructor { get; private set; }

        static VehicleCameraSettings Settings()
        {
            var environment = ScriptableObject.CreateInstance<LogicCameraLayer>();
            environment.Id = "Environment";
            environment.LayerType = LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT;
            // -1 sets every bit of the layer mask, so the environment layer renders all layers.
            environment.LayersToRender = -1;
            var driving = ScriptableObject.CreateInstance<LogicCameraSetting>();
            driving.CameraType = LOGIC_CAMERAS.DRIVING;
            // Two environment cameras on one layer, matched in order by the two screen
            // configurations that follow.
            driving.CameraLayersWithNumber.Add(new LogicCameraSetting.CameraLayerNumberCameras { layer = environment, numberOfCameras = 2 });
            driving.ScreenConfigurations.Add(new LogicCameraSetting.CameraScreenConfiguration { overrideRotation = true, overrideFOV = true });
            // The second environment camera looks back, on the dashboard's monitor: the machine's rear camera
            driving.ScreenConfigurations.Add(new LogicCameraSetting.CameraScreenConfiguration
            {
                Location = ScreenConfiguration.ScreenPosition.Dashboard,
                overrideRotation = true,
                rotation = new Vector3(0f, 180f, 0f),
                overrideFOV = true,
            });

            var settings = ScriptableObject.CreateInstance<VehicleCameraSettings>();
            settings.CameraSettings.Add(driving);
            // A replay's instructor and observer views render as the driver's
            foreach (var replay in new[] { LOGIC_CAMERAS.PI_DRIVING_REPLAY, LOGIC_CAMERAS.PO_DRIVING_REPLAY })
            {
                // Object.Instantiate clones the driving setting after its layers and screens are
                // filled, so each replay copy has both cameras and differs only in CameraType.
                var setting = Object.Instantiate(driving);
                setting.CameraType = replay;
                settings.CameraSettings.Add(setting);
            }
            // The instructor's station's external views (the product's logic cameras' setting) render as the driver's
            Instructor = new[] { LOGIC_CAMERAS.PI_EXTERNAL, LOGIC_CAMERAS.PO_EXTERNAL }.Select(type =>
            {
                var setting = Object.Instantiate(driving);
                setting.CameraType = type;
                return setting;
            }).ToArray();
            // Each behaviour data asset is identified by the ID string given here.
            settings.BehaviourData.Add(Behaviour<ParentTransformBehaviourData>("Parent"));
            settings.BehaviourData.Add(Behaviour<SmoothFollowCameraBehaviourData>("SmoothFollow"));
            settings.BehaviourData.Add(Behaviour<SimpleCameraBehaviourData>("Clone"));
            // the instructor's views and the machines' own
            settings.BehaviourData.AddRange(new AbstractCameraBehaviourData[] { Behaviour<FollowTransformBehaviourData>("Follow"),
                Behaviour<BlockTransformBehaviourData>("Block"), Behaviour<OrbitBehaviourData>("Orbit"), Behaviour<FreeBehaviourData>("Free"),
                Behaviour<HeadOutBehaviourData>("HeadOut"), Behaviour<VRBehaviourData>("VR"), Behaviour<SimDriverParentTransformBehaviourData>("SimDriver"),
                Behaviour<MachineryDriverBehaviourData>("MachineryDriver"), Behaviour<LiftDriverBehaviourData>("LiftDriver"),
                Behaviour<MotorBikeDriverBehaviourData>("MotorBikeDriver") });
            return settings;
        }

        public static void RearGearCamera(GameObject components)
        {
            var rear = components.AddComponent<RearGearCameraController>();
            // Sets the private _rearCameraIndex to 1 through reflection; if the field is not
            // found, GetField returns null and SetValue throws.
            typeof(RearGearCameraController).GetField("_rearCameraIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(rear, 1);
        }

        static T Behaviour<T>(string id) where T : AbstractCameraBehaviourData
        {
            // Creates a fresh ScriptableObject of the requested behaviour type each call and sets
            // only its ID.
            var behaviour = ScriptableObject.CreateInstance<T>();
            behaviour.ID = id;
            return behaviour;
        }

        public class CamerasLog : MonoBehaviour
        {
            /// <summary>
            /// Last seen activeSelf per camera; a camera seen for the first time is recorded
            /// without a log line.
            /// </summary>
            readonly Dictionary<Camera, bool> shown = new Dictionary<Camera, bool>();

            void LateUpdate()
            {
                // Passing true includes inactive cameras, so a camera that was switched off is
                // still visited and its change is logged.
                foreach (var camera in GetComponentsInChildren<Camera>(true))
                {
                    bool active = camera.gameObject.activeSelf;
                    if (shown.TryGetValue(camera, out var was) && was != active)
                        Debug.Log(string.Format(CultureInfo.InvariantCulture, "Camera {0} of {1} {2}: facing {3:F0} deg", camera.name,
                            camera.transform.parent.name, active ? "on" : "off", camera.transform.eulerAngles.y));
                    // Recorded every frame, so only a change between two consecutive frames is
                    // logged.
                    shown[camera] = active;
                }
            }
        }

        public class ViewLog : MonoBehaviour
        {
            Transform parent;
            Vector3 logged;
            /// <summary>
            /// The last logged yaw and pitch, and the earliest time the next movement log may
            /// happen.
            /// </summary>
            float facing, pitch, next;

            void LateUpdate()
            {
                // Mathf.DeltaAngle wraps, so a yaw of 355 against a logged 5 differs by 10
                // degrees, not 350. Moving more than 1 m, or turning more than 10 degrees in yaw
                // or pitch, counts as a change.
                bool changed = (transform.position - logged).magnitude > 1f || Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, facing)) > 10f
                    || Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.x, pitch)) > 10f;
                // A new parent is logged at once, while movement under the same parent is logged
                // only if it changed and at least a second has passed.
                if (transform.parent == parent && !(changed && Time.time >= next))
                    return;
                parent = transform.parent;
                logged = transform.position;
                facing = transform.eulerAngles.y;
                pitch = transform.eulerAngles.x;
                // Movement under the same parent is throttled to at most one log line per second.
                next = Time.time + 1f;
                var place = parent != null ? "at " + parent.name : "free";
                // Unity's eulerAngles.x runs from 0 to 360, so a pitch of 350 reads as looking up
                // 10 degrees. The pitch part is added only when the view is more than 1 degree off
                // level.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "View {0}: ({1:F1}, {2:F1}, {3:F1}), facing {4:F0} deg{5}", place,
                    logged.x, logged.y, logged.z, facing, Mathf.Abs(Mathf.DeltaAngle(pitch, 0f)) > 1f ? string.Format(CultureInfo.InvariantCulture, ", looking {0} {1:F0} deg", pitch > 180f ? "up" : "down", Mathf.Abs(Mathf.DeltaAngle(pitch, 0f))) : ""));
            }
        }
    }
}
