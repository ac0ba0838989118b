// The cockpit's hardware: a station is a configuration file with a folder of the same name beside it (data/Cockpit.xml
// and data/Cockpit/, whose HardwareConfig.xml names the station's devices). The host installs the station as a player
// folder (Temp/<station>/: its Data holds the repo's data with the station's configuration, and the station's folder's
// files lie beside it), plugs in the devices that its hardware configuration names (the Babel board, the SMK 3DOF
// platform), adds the platform's connection to the machine's physics, binds the machine's Babel controller in the scene
// and logs the devices once a second. An input file line `time Babel:SIGNAL value` sets a board signal, as a lever would.
// Every simulation scene has the instructor's net controller: a line `time PI:Action 1` is the instructor's PI button,
// sent as a PI event to the server. A test scene (the Debug mode) has the on-screen board, whose elements the input
// file's actions press, as a touch would.
// A station's scene sets up the monitors that its configuration names (the display stand-in holds them). With VR on
// (the player's `-vrmode` argument, as GlobalVRService reads it), the scene has the headset's stand-in: a rig whose head
// and hand controller report a pose (a line `time VR:X value` moves the controller, `VR:Trigger` and `VR:Menu` press its
// buttons), the calibrable steering wheel and its calibration in game; the exercise's state tracks the head.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AGXUnity;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.VR;
using TellaDor.PlayMaker.Actions;
using TellaDor.Configuration;
using TellaDor.Services.HardwareService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Zenject;

namespace Host
{
    public static class Cockpit
    {
        const string SignalPrefix = "Babel:";
        const string PIPrefix = "PI:";
        const string VRPrefix = "VR:";
        static GameObject prefabs;
        static bool station;
        static Headset headset;
        static ScreensConfiguration screens;

        /// <summary>
        /// data/Cockpit.xml is a station when data/Cockpit/HardwareConfig.xml exists.
        /// </summary>
        public static bool IsStation(string configurationFile) => File.Exists(Path.Combine(Path.ChangeExtension(configurationFile, null), "HardwareConfig.xml"));

        public static void Start(string configurationFile, string exerciseFile)
        {
            // Install runs first because it points Application.dataPath at the station's Data. The
            // reads after it then see the station's files.
            Install(configurationFile);
            // dataPath/.. is Temp/<station>/, where the station's HardwareConfig.xml was copied.
            // When nothing loads, the empty config leaves both devices absent.
            var hardware = HardwareConfig.LoadConfigFile(Application.dataPath + "/../HardwareConfig.xml") ?? new HardwareConfig();
            SMKBabel.Plugged = Names(hardware, "BabelType", "SMKBabel");
            SMK3DOFHandler.Plugged = Names(hardware, "PlatformType", "SMK3DOF");
            Debug.Log("Cockpit: station " + Path.GetFileNameWithoutExtension(configurationFile) + ", board " + (SMKBabel.Plugged ? "plugged in" : "absent")
                + ", platform " + (SMK3DOFHandler.Plugged ? "plugged in" : "absent"));
            // int.Parse throws if the station's configuration lacks the monitor count or gives a
            // non-number.
            int monitors = int.Parse(ConfigurationFromFile.Read(Path.Combine(Application.dataPath, ConfigurationFromFile.FileName))["Configuration_AvailableMonitors"]);
            // Display.displays and the screens' list are both built from this count, so the log
            // can index one by the other.
            Display.displays = Enumerable.Range(0, monitors).Select(i => new Display()).ToArray();
            // and the screens' asset that describes where each stands
            screens = ScriptableObject.CreateInstance<ScreensConfiguration>();
            var positions = new[] { ScreenConfiguration.ScreenPosition.Main, ScreenConfiguration.ScreenPosition.Left, ScreenConfiguration.ScreenPosition.Right };
            // Positions repeat every three monitors: four monitors give Main, Left, Right, Main.
            screens.screens = Enumerable.Range(0, monitors).Select(i => new ScreenConfiguration { displayIndex = i, screenPosition = positions[i % 3], name = "Display " + i }).ToList();
            // The exercise file is used only when given and present; otherwise Boot loads its own.
            var exercise = exerciseFile != null && File.Exists(exerciseFile) ? Boot.LoadExercise(exerciseFile) : Boot.LoadExercise();
            RegisterOutputs();
            Assets.Register(exercise);
            // Set before Boot.Start, so the scene's Install sees a station.
            station = true;
            if (Boot.Project.Resolve<IGlobalVRService>().IsVR())
            {
                var fsm = Resources.Load<GameObject>("SimulatorFsm").GetComponent<PlayMakerFSM>().Fsm;
                // The action goes on the loaded FSM prefab, so every instance's Exercise state
                // tracks the head.
                fsm.AddAction(fsm.GetState("Exercise"), new HeadTrackingAction());
            }
            // The exercise's VEHICLE_TYPE names the machine's folder under Vehicles.
            Connect(Resources.Load<GameObject>("Vehicles/" + exercise["VEHICLE_TYPE"] + "/Physics"));
            Boot.Start(exercise);
        }

        /// <summary>
        /// True only when the key is present and its device name matches exactly.
        /// </summary>
        static bool Names(HardwareConfig hardware, string key, string device) => hardware.TryGetValue(key, out var param) && param.DeviceName == device;

        // The player folder of the station
        static void Install(string configurationFile)
        {
            string data = Application.dataPath;
            string name = Path.GetFileNameWithoutExtension(configurationFile);
            string station = Path.GetFullPath(Path.Combine("Temp", name));
            // Each start rebuilds the station from scratch.
            if (Directory.Exists(station))
                Directory.Delete(station, true);
            string stationData = Directory.CreateDirectory(Path.Combine(station, "Data")).FullName;
            // Every entry of the data folder except the configuration file is linked, not copied.
            // The station's own configuration is then copied in its place.
            foreach (var entry in Directory.EnumerateFileSystemEntries(data).Where(e => Path.GetFileName(e) != ConfigurationFromFile.FileName))
                if (Directory.Exists(entry)) Directory.CreateSymbolicLink(Path.Combine(stationData, Path.GetFileName(entry)), entry);
                else File.CreateSymbolicLink(Path.Combine(stationData, Path.GetFileName(entry)), entry);
            File.Copy(configurationFile, Path.Combine(stationData, ConfigurationFromFile.FileName));
            string folder = Path.ChangeExtension(configurationFile, null);
            // The station folder's files land beside Data, subfolders kept. File.Copy does not
            // overwrite, so a file whose path is already taken throws.
            foreach (var file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(station, Path.GetRelativePath(folder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Repointed last; the enumeration above still reads the original data folder.
            Application.dataPath = stationData;
        }

        // The output service's prefab, which the global services installer binds for a station with a platform mode
        static void RegisterOutputs()
        {
            // Runs once per process, however many stations start.
            if (prefabs != null) return;
            prefabs = new GameObject("CockpitPrefabs");
            // The holder is inactive, so the OutputService template never runs. DontDestroyOnLoad
            // keeps it registered across scene loads.
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            var outputs = new GameObject("OutputService");
            outputs.transform.SetParent(prefabs.transform, false);
            outputs.AddComponent<OutputService>();
            Resources.Register("OutputService", outputs);
        }

        // The machine's accelerometer on its chassis and its connection to the platform
        static void Connect(GameObject physics)
        {
            var chassis = physics != null ? physics.GetComponent<AlgoryxInternalInterfaces>() : null;
            // Returns without a chassis interface, or when the platform connection is already
            // there, so a second call adds nothing.
            if (chassis == null || physics.GetComponent<PlatformHardwareConnection>() != null) return;
            physics.AddComponent<AccelerometerAGX>().rb = chassis.AlgoryxPhysicsRigidbody.GetComponent<RigidBody>();
            physics.AddComponent<PlatformHardwareConnection>();
        }

        // The scene's custom controllers: the Babel controller of the machine when the station has a board, the
        // instructor's net controller in the Simulation mode, the on-screen board in the Debug mode
        public static void Install(GameObject go, SceneContext context, string machine)
        {
            // The on-screen board is installed only when a replay mode exists and is not
            // replaying.
            if (Replay.Mode != null && !Replay.Mode.IsReplayMode()) context.Installers.Add(go.AddComponent<OnScreenBoardInstaller>());
            // The net controller is installed only when neither a replay nor a training manager
            // run mode exists.
            if (Replay.Mode == null && TrainingManagerRun.Mode == null) context.Installers.Add(go.AddComponent<NetInstaller>());
            if (station) Screens();
            if (station && Boot.Project.Resolve<IGlobalVRService>().IsVR()) headset = VR();
            // The Babel controller is installed only when the hardware configuration names the
            // board.
            if (!SMKBabel.Plugged) return;
            var installer = go.AddComponent<Installer>();
            installer.machine = machine;
            context.Installers.Add(installer);
        }

        // The station's monitors: the multi-display turns on the ones after the first, the display manager (a developer's
        // window) lists the cameras on them
        static void Screens()
        {
            var screens = new GameObject("Screens");
            screens.AddComponent<JALTALORMultidisplay>();
            screens.AddComponent<DisplayManager>();
            // Log reads the DisplayManager from its own object, so both must stay on Screens.
            screens.AddComponent<Log>();
        }

        // The headset's stand-in and the calibration of the steering wheel
        static Headset VR()
        {
            var rig = new GameObject("VRRig");
            var set = rig.AddComponent<Headset>();
            set.head = new GameObject("Head").transform;
            set.head.SetParent(rig.transform, false);
            set.head.localPosition = new Vector3(0f, 1.2f, 0f);
            set.controller = new GameObject("Controller (right)").transform;
            set.controller.SetParent(rig.transform, false);
            set.controller.localPosition = new Vector3(0.2f, 1f, 0.3f);
            new GameObject("Model").transform.SetParent(set.controller, false);
            // ControllerFinder is looked up by name in the calibration's assembly.
            rig.AddComponent(typeof(CalibrableObject).Assembly.GetType("ControllerFinder"));
            var wheel = new GameObject("SteeringWheel");
            wheel.transform.SetParent(rig.transform, false);
            wheel.transform.localPosition = new Vector3(0f, 0.9f, 0.5f);
            set.wheel = wheel.AddComponent<CalibrableObject>();
            set.wheel.piece = CalibrableObject.CalibrablePiece.Wheel;
            set.wheel.LockTranslateY = true;
            var model = new GameObject("SteeringWheelModel");
            model.transform.SetParent(rig.transform, false);
            // The model marks the wheel's starting pose, which the in-game calibration uses as its
            // default.
            model.transform.localPosition = wheel.transform.localPosition;
            rig.AddComponent<VRCalibrationSettings>().calibrableObjects = new[] { set.wheel };
            var calibration = rig.AddComponent<CalibrableInGameObject>();
            calibration._calibrableObject = set.wheel;
            calibration._prefabForDefaultPosInModel = model;
            // the performance debugger's window, closed
            rig.AddComponent<QP.PerformanceDebugger.Windows.PerformanceDebuggerManager>().enabled = false;
            return set;
        }

        public class Headset : MonoBehaviour
        {
            public Transform head, controller;
            public CalibrableObject wheel;

            public ControllerChecker Checker => controller.GetComponent<ControllerChecker>();

            // A button's press down lasts a frame
            void LateUpdate()
            {
                // Cleared after every Update, so a VR:Menu press reads as down for one frame.
                // Checker stays null until a ControllerChecker is on the controller.
                if (Checker != null) Checker.appmenuPressedDown = false;
            }
        }

        public class NetInstaller : MonoInstaller
        {
            public override void InstallBindings() => Container.BindInterfacesAndSelfTo<NetControllerForRewired>().AsSingle();
        }

        public class OnScreenBoardInstaller : MonoInstaller
        {
            public override void InstallBindings()
            {
                Container.BindInterfacesAndSelfTo<OnGUIControllerForRewired>().AsSingle();
                Container.BindInterfacesTo<OnScreenBoard>().AsSingle();
            }
        }

        // The on-screen board's panel: it gives the board its controller of the trainee's player and turns it on
        public class OnScreenBoard : IInitializable, System.IDisposable
        {
            [Inject] OnGUIControllerForRewired board;
            CustomController controller;

            public void Initialize()
            {
                // Custom controller of template 0, handed to player 0, the trainee.
                controller = ReInput.controllers.CreateCustomController(0, board.GetControllerName());
                ReInput.players.GetPlayer(0).controllers.AddController(controller, true);
                board.UpdateController(controller);
                board.EnableGetInputs(true);
                Debug.Log("Cockpit: the on-screen board feeds the trainee's actions");
            }

            /// <summary>
            /// Undone in the reverse order.
            /// </summary>
            public void Dispose()
            {
                board.EnableGetInputs(false);
                ReInput.controllers.DestroyCustomController(controller);
                board.UpdateController(null);
            }
        }

        public class Installer : MonoInstaller
        {
            public string machine;

            public override void InstallBindings()
            {
                // Unlisted machines get the MachinarySim controller.
                if (machine == "CAT_246") Container.BindInterfacesAndSelfTo<CAT246BabelControllerForRewired>().AsSingle();
                else if (machine == "CAT_D6XE") Container.BindInterfacesAndSelfTo<CATD6BabelControllerForRewired>().AsSingle();
                // the motor grader's cockpit is the CAT 140's
                else if (machine == Vehicles.Grader) Container.BindInterfacesAndSelfTo<CAT140BabelControllerForRewired>().AsSingle();
                else if (machine == Vehicles.MiningShovel) Container.BindInterfacesAndSelfTo<MaqSimBabelControllerForRewired>().AsSingle();
                else if (machine == Vehicles.Crane) Container.BindInterfacesAndSelfTo<SCraneBabelControllerForRewired>().AsSingle();
                else if (machine == Vehicles.Lmv || machine == Vehicles.Rg31) Container.BindInterfacesAndSelfTo<VALRETRABabelControllerForRewired>().AsSingle();
                else Container.BindInterfacesAndSelfTo<MachinarySimBabelControllerForRewired>().AsSingle();
            }
        }

        // An input file's line that a device of the cockpit takes: a board signal, an instructor's PI event or a touch
        // of the on-screen board
        public static bool Apply(string action, float value)
        {
            // The prefixes are tried in order: Babel, PI, VR, then the on-screen board.
            string text = value.ToString(CultureInfo.InvariantCulture);
            if (action.StartsWith(SignalPrefix))
            {
                string signal = action.Substring(SignalPrefix.Length);
                Debug.Log($"Input: board signal {signal} = {text}" + (SMKBabel.Plugged ? "" : " (no board)"));
                // Board signals are set even when no board is plugged; the log notes it.
                SMKBabel.setValue_SMKBabel(signal, value);
                return true;
            }
            // An unknown PI action falls through to the on-screen board, where the whole "PI:..."
            // name finds no action and the line is refused.
            if (action.StartsWith(PIPrefix) && ReInput.mapping.GetActionId(action.Substring(PIPrefix.Length)) >= 0)
            {
                Debug.Log($"Input: the instructor's PI sends {action.Substring(PIPrefix.Length)}");
                Boot.Project.Resolve<INetworkMessageService>().ClientSendMessageToServer(NetMessageType.PI_EVENT,
                    new PIEventNetMessage { actionId = ReInput.mapping.GetActionId(action.Substring(PIPrefix.Length)) });
                return true;
            }
            // Without a headset, VR lines fall through to the on-screen board as well.
            if (action.StartsWith(VRPrefix) && headset != null)
            {
                string field = action.Substring(VRPrefix.Length);
                Debug.Log($"Input: the VR controller's {field} = {text}" + (headset.Checker == null ? " (not tracked yet)" : ""));
                var position = headset.controller.localPosition;
                // Unknown VR fields are still taken. Trigger and Menu do nothing until the
                // controller is tracked.
                if (field == "X") headset.controller.localPosition = new Vector3(value, position.y, position.z);
                else if (field == "Y") headset.controller.localPosition = new Vector3(position.x, value, position.z);
                else if (field == "Z") headset.controller.localPosition = new Vector3(position.x, position.y, value);
                else if (field == "Trigger" && headset.Checker != null) headset.Checker.triggerPressed = value != 0f;
                else if (field == "Menu" && headset.Checker != null) headset.Checker.appmenuPressedDown = value != 0f;
                return true;
            }
            var controller = OnGUIControllerForRewired.Instance?.GetCurrentController();
            int id = ReInput.mapping.GetActionId(action);
            if (controller == null || id < 0) return false;
            var map = ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps(ControllerType.Custom)
                .First(m => m.controllerId == controller.id).AllMaps.FirstOrDefault(m => m.actionId == id);
            if (map == null) return false;
            var element = controller.GetElementIdentifierById(map.elementIdentifierId);
            Debug.Log($"Input: on-screen board {element.name} = {text}");
            // Exactly 0 or 1 presses or releases a button; anything else, e.g. 0.5, sets an axis.
            // A full-scale axis value of 1 therefore arrives as a button press.
            if (value == 0f || value == 1f) OnGUIControllerForRewired.Instance.SetButton(element, value == 1f);
            else OnGUIControllerForRewired.Instance.SetAxis(element, value);
            return true;
        }

        public class Log : MonoBehaviour
        {
            int second;

            void Update()
            {
                // Logs once per whole second; the first line comes at 1 s.
                if (Mathf.FloorToInt(Time.time) <= second) return;
                second = Mathf.FloorToInt(Time.time);
                var c = CultureInfo.InvariantCulture;
                // The display manager reads the cameras once they are made
                var displays = GetComponent<DisplayManager>();
                // The display manager is refreshed once, at 2 s. Display 0 is always reported on.
                if (second == 2)
                {
                    displays.UpdateCamerasAndSettings();
                    Debug.Log($"Cockpit: displays [{string.Join(" ", Display.displays.Select((d, i) => i + " " + screens.screens[i].screenPosition + (i == 0 || d.active ? " on" : " off")))}]; the display manager's cameras: "
                        + string.Join(", ", displays.displaySettings.Select(d => $"{d.nameCamera} on display {d.displayId}")));
                }
                if (headset != null)
                    Debug.Log(string.Format(c, "VR at {0:F0} s: head {1}, controller {2}{3}; wheel {4}{5}; head tracking {6}", Time.time, headset.head.position.ToString("F2"),
                        headset.controller.position.ToString("F2"), headset.Checker == null ? " (not tracked)" : headset.Checker.triggerPressed ? " trigger on" : "",
                        headset.wheel.transform.localPosition.ToString("F2"), headset.wheel.gameObject.activeSelf ? "" : " (off)",
                        GameObject.Find("SimulatorFsm(Clone)")?.GetComponent<PlayMakerFSM>().Fsm.GetState("Exercise").Actions.OfType<HeadTrackingAction>().FirstOrDefault()?.EnableHT?.Value == true ? "on" : "off"));
                // Lines for the board and the platform appear only when one of them is plugged.
                if (!SMKBabel.Plugged && !SMK3DOFHandler.Plugged) return;
                Debug.Log(string.Format(c, "Cockpit at {0:F0} s: platform {1}, roll {2:F2} pitch {3:F2}, acceleration ({4}), speed {5:F2}, rumble {6} {7:F2}; ",
                        Time.time, SMK3DOFHandler.GetStatus3DOF(0) == 0 ? "off" : new[] { "parked", "engaged", "", "inhibited" }[SMK3DOFHandler.Command],
                        SMK3DOFHandler.Roll, SMK3DOFHandler.Pitch, string.Join(" ", SMK3DOFHandler.Acceleration.Select(a => a.ToString("F2", c))),
                        SMK3DOFHandler.Speed, SMK3DOFHandler.Rumble, SMK3DOFHandler.RumbleIntensity)
                    + string.Format(c, "force feedback {0}{1}, wheel ({2}), road ({3}), speed {4:F1}; board [{5}]",
                        SMKBabel.FFBActive ? "active" : "off", SMKBabel.FFBLocked ? " locked" : "",
                        string.Join(" ", SMKBabel.WheelParameters.Select(v => v.ToString("F2", c))), string.Join(" ", SMKBabel.RoadParameters.Select(v => v.ToString("F2", c))),
                        SMKBabel.DynamicParameters[0], string.Join(" ", SMKBabel.Values.Select(p => p.Key + " " + p.Value.ToString("0.##", c)))));
            }
        }
    }
}
