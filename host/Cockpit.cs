// The cockpit's hardware: a station is a configuration file with a folder of the same name beside it (data/Cockpit.xml
// and data/Cockpit/, whose HardwareConfig.xml names the station's devices). The host installs the station as a player
// folder (Temp/<station>/: its Data holds the repo's data with the station's configuration, and the station's folder's
// files lie beside it), plugs in the devices that its hardware configuration names (the Babel board, the SMK 3DOF
// platform), adds the platform's connection to the machine's physics, binds the machine's Babel controller in the scene
// and logs the devices once a second. An input file line `time Babel:SIGNAL value` sets a board signal, as a lever would.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AGXUnity;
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
        static GameObject prefabs;

        public static bool IsStation(string configurationFile) => File.Exists(Path.Combine(Path.ChangeExtension(configurationFile, null), "HardwareConfig.xml"));

        public static void Start(string configurationFile)
        {
            Install(configurationFile);
            var hardware = HardwareConfig.LoadConfigFile(Application.dataPath + "/../HardwareConfig.xml") ?? new HardwareConfig();
            SMKBabel.Plugged = Names(hardware, "BabelType", "SMKBabel");
            SMK3DOFHandler.Plugged = Names(hardware, "PlatformType", "SMK3DOF");
            Debug.Log("Cockpit: station " + Path.GetFileNameWithoutExtension(configurationFile) + ", board " + (SMKBabel.Plugged ? "plugged in" : "absent")
                + ", platform " + (SMK3DOFHandler.Plugged ? "plugged in" : "absent"));
            var exercise = Boot.LoadExercise();
            Assets.Register(exercise);
            RegisterOutputs();
            Connect(Resources.Load<GameObject>("Vehicles/" + exercise["VEHICLE_TYPE"] + "/Physics"));
            Boot.Start(exercise);
        }

        static bool Names(HardwareConfig hardware, string key, string device) => hardware.TryGetValue(key, out var param) && param.DeviceName == device;

        // The player folder of the station
        static void Install(string configurationFile)
        {
            string data = Application.dataPath;
            string name = Path.GetFileNameWithoutExtension(configurationFile);
            string station = Path.GetFullPath(Path.Combine("Temp", name));
            if (Directory.Exists(station))
                Directory.Delete(station, true);
            string stationData = Directory.CreateDirectory(Path.Combine(station, "Data")).FullName;
            foreach (var entry in Directory.EnumerateFileSystemEntries(data).Where(e => Path.GetFileName(e) != ConfigurationFromFile.FileName))
                if (Directory.Exists(entry)) Directory.CreateSymbolicLink(Path.Combine(stationData, Path.GetFileName(entry)), entry);
                else File.CreateSymbolicLink(Path.Combine(stationData, Path.GetFileName(entry)), entry);
            File.Copy(configurationFile, Path.Combine(stationData, ConfigurationFromFile.FileName));
            string folder = Path.ChangeExtension(configurationFile, null);
            foreach (var file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(station, Path.GetRelativePath(folder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Application.dataPath = stationData;
        }

        // The output service's prefab, which the global services installer binds for a station with a platform mode
        static void RegisterOutputs()
        {
            if (prefabs != null) return;
            prefabs = new GameObject("CockpitPrefabs");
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
            if (chassis == null || physics.GetComponent<PlatformHardwareConnection>() != null) return;
            physics.AddComponent<AccelerometerAGX>().rb = chassis.AlgoryxPhysicsRigidbody.GetComponent<RigidBody>();
            physics.AddComponent<PlatformHardwareConnection>();
        }

        // The scene's Babel controller of the machine, when the station has a board
        public static void Install(GameObject go, SceneContext context, string machine)
        {
            if (!SMKBabel.Plugged) return;
            var installer = go.AddComponent<Installer>();
            installer.machine = machine;
            context.Installers.Add(installer);
        }

        public class Installer : MonoInstaller
        {
            public string machine;

            public override void InstallBindings()
            {
                if (machine == "CAT_246") Container.BindInterfacesAndSelfTo<CAT246BabelControllerForRewired>().AsSingle();
                else if (machine == "CAT_D6XE") Container.BindInterfacesAndSelfTo<CATD6BabelControllerForRewired>().AsSingle();
                else Container.BindInterfacesAndSelfTo<MachinarySimBabelControllerForRewired>().AsSingle();
                new GameObject("CockpitLog").AddComponent<Log>();
            }
        }

        public static bool SetSignal(string action, float value)
        {
            if (!action.StartsWith(SignalPrefix)) return false;
            string signal = action.Substring(SignalPrefix.Length);
            Debug.Log($"Input: board signal {signal} = {value.ToString(CultureInfo.InvariantCulture)}" + (SMKBabel.Plugged ? "" : " (no board)"));
            SMKBabel.setValue_SMKBabel(signal, value);
            return true;
        }

        public class Log : MonoBehaviour
        {
            int second;

            void Update()
            {
                if (Mathf.FloorToInt(Time.time) <= second) return;
                second = Mathf.FloorToInt(Time.time);
                var c = CultureInfo.InvariantCulture;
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
