/*
 * Adds a debug overlay. Install makes the FPS counter once and a DebugTools object for each call.
 * Each DebugTools waits for the main vehicle's drive train, then hangs a DebugInfoManager on it
 * with an inactive DebugInfo prefab. Its info widgets are chosen by the drive-train components
 * that the piece carries. Once the prefab's copy is active, the mock panels are started. After
 * that the counter's mode and the non-blank texts are logged at most once per whole second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CodeStage.AdvancedFPSCounter;
using Mock;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.AGX;

namespace Host
{
    public class DebugTools : MonoBehaviour
    {
        // The info that each machine's piece carries, found by the component that the info reads
        static readonly (Type part, Type[] infos)[] Infos =
        {
            (typeof(Dumper775GearBox), new[] { typeof(Dumper775GearsInfo), typeof(Dumper775BrakesInfo) }),
            (typeof(ExcavatorGearBox), new[] { typeof(ExcavatorGearsInfo) }),
            (typeof(WheelLoaderXEController), new[] { typeof(XEGearsInfo) }),
            (typeof(DozerDriveTrain), new[] { typeof(BulldozerDebugInfo) }),
            (typeof(SkidSteerLoaderDriveTrain), new[] { typeof(SkidSteerLoaderDebugInfo) }),
            (typeof(BackhoeLoaderDriveTrain), new[] { typeof(GearsInfo), typeof(BackhoeModeDebugInfo) }),
            (typeof(GraderDriveTrain), new[] { typeof(GraderModeDebugInfo) }),
        };

        // The counter lives on across the scenes, as the boot scene's counter does: it is injected once, in the first
        static AFPSCounter fpsCounter;
        /// <summary>
        /// This stays null until the drive train is found, and it gates the rest of Update.
        /// </summary>
        Transform parts;
        MockDebugPanelController panels;
        /// <summary>
        /// The last whole second that was logged.
        /// </summary>
        int second;

        public static void Install()
        {
            // Unity's bool check also treats a destroyed counter as missing, so a new one is made.
            if (!fpsCounter)
            {
                var profiling = new GameObject("ProfilingStatistics");
                fpsCounter = profiling.AddComponent<AFPSCounter>();
                profiling.AddComponent<ProfilingStatistics>();
            }
            new GameObject("DebugTools").AddComponent<DebugTools>();
        }

        void Update()
        {
            // After DontDestroyOnLoad the counter no longer belongs to the boot scene, so this
            // runs only while it is still there.
            if (fpsCounter.gameObject.scene.name == Boot.SceneName) DontDestroyOnLoad(fpsCounter.gameObject);
            if (parts == null)
            {
                var vehicles = Boot.Context != null ? Boot.Context.Container.TryResolve<IVehicleService>() : null;
                var driveTrain = vehicles != null && vehicles.IsServiceReady ? vehicles.MainVehicle?.GetComponentInVehicle<DriveTrainController>() : null;
                // The method returns either way, so the panels and the log wait until a later
                // frame.
                if (driveTrain != null) parts = AddDebugInfo(driveTrain.gameObject).transform;
                return;
            }
            // The child is looked up by the name Unity gives a copy of a prefab called
            // "DebugInfo".
            var info = parts.Find("DebugInfo(Clone)");
            // Clearing panels only once means DoStart runs a single time.
            if (info != null && info.gameObject.activeInHierarchy && panels == null)
            {
                panels = info.GetComponent<MockDebugPanelController>();
                panels.DoStart();
            }
            // At 12.7 s the floor is 12. If 12 was already logged, the frame is skipped.
            if (Mathf.FloorToInt(Time.time) <= second) return;
            second = Mathf.FloorToInt(Time.time);
            // Blank texts are dropped and line breaks flattened, so each widget becomes one entry
            // of the form "name text".
            var texts = info != null ? info.GetComponentsInChildren<Text>().Where(t => t.text.Trim().Length > 0).Select(t => t.name + " " + t.text.Replace("\n", " ").Trim()) : Enumerable.Empty<string>();
            // Nothing is logged while the counter is disabled and no text shows.
            if (fpsCounter.OperationMode == OperationMode.Disabled && !texts.Any()) return;
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Debug at {0} s: FPS counter {1}{2}{3}", second, fpsCounter.OperationMode,
                fpsCounter.OperationMode == OperationMode.Disabled ? "" : " (" + fpsCounter.LastFps + " fps)",
                texts.Any() ? "; " + string.Join(" | ", texts) : ""));
        }

        public static DebugInfoManager AddDebugInfo(GameObject piece)
        {
            // DebugInfo / Canvas / the infos (their piece is three parents up), and the mock panels' canvas beside it (the
            // driving panel that the controller opens, and the excavator's own beside it on the excavator)
            var prefab = new GameObject("DebugInfo");
            // Built inactive, so its children's components do not start until a copy is activated.
            prefab.SetActive(false);
            var canvas = new GameObject("Canvas");
            canvas.transform.SetParent(prefab.transform, false);
            // Each info type found becomes its own child under Canvas. For example, a piece with
            // Dumper775GearBox gets Dumper775GearsInfo and Dumper775BrakesInfo.
            foreach (var info in Infos.Where(i => piece.GetComponent(i.part)).SelectMany(i => i.infos))
                Fill(Child(canvas, info.Name).AddComponent(info));
            var mockCanvas = Child(prefab, "CanvasDebug");
            mockCanvas.SetActive(false);
            var driving = Child(mockCanvas, "DrivingPanel").AddComponent<MockDrivingPanelController>();
            Fill(driving);
            // Only a piece with ExcavatorGearBox gets the excavator's panel.
            if (piece.GetComponent<ExcavatorGearBox>()) Fill(Child(mockCanvas, "ExcavatorDrivingPanel").AddComponent<MockExcavatorDrivingPanelController>());
            var panels = prefab.AddComponent<MockDebugPanelController>();
            // These private fields are set by name, so they must match the controller's field
            // names.
            Vehicles.SetField(panels, "drivingPanelController", driving);
            Vehicles.SetField(panels, "canvasDebug", mockCanvas);

            // The manager goes on the drive train's own object, which is the transform Update
            // keeps as parts.
            var manager = piece.AddComponent<DebugInfoManager>();
            Vehicles.SetField(manager, "prefabDebugInfo", prefab);
            return manager;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // The widgets of the component's serialized fields (texts, sliders), as the prefab holds them
        static void Fill(Component component)
        {
            // The loop walks from the component's own type up to, but not including,
            // MonoBehaviour. DeclaredOnly lists each field at one level only. Each private
            // [SerializeField] field of a component type gets a child named after the field,
            // holding a new component of that type. A Text field named speed gets a "speed" child
            // with a Text. Public fields are not filled.
            for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsDefined(typeof(SerializeField)) && typeof(Component).IsAssignableFrom(f.FieldType)))
                    field.SetValue(component, Child(component.gameObject, field.Name).AddComponent(field.FieldType));
        }
    }
}
