/*
 * Adds the machine kinds' parts and screens, and holds helpers for them: a base class that logs
 * once a second, the registration of a HUD screen with the GUI service, a panel adder that returns
 * its descriptor, and a builder for a cycles panel's widgets. Screen both registers the prefab
 * path and appends it to the GUI service's private screens list, so the service can find the
 * screen by the machine's key.
 */
using System.Collections.Generic;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The machine kinds' parts that the HUD and the sounds hold, added once those are registered
    public static class Kinds
    {
        public static void Register()
        {
            Vehicles.Backhoe428Parts();
            Vehicles.MiningShovelParts();
            Vehicles.TrackedExcavatorParts();
            Vehicles.MilitaryParts();
            Vehicles.GraderScreen();
            Vehicles.JungheinrichScreen();
            Vehicles.ForkTruckScreen();
        }

        // The machine's log, once a second while it is ready (the state logs' and the kinds')
        public abstract class Log : MonoBehaviour
        {
            /// <summary>
            /// The last whole second logged; since it starts at 0, the first log comes once
            /// Time.time reaches 1.
            /// </summary>
            int second;

            void Update()
            {
                var userVehicle = GetComponent<TellaDor.Vehicles.IUserVehicle>();
                // Skips while no IUserVehicle is on this object, while it is not ready, and within
                // a second already logged. For example, at Time.time 3.7 with second at 2 it logs
                // and stores 3, so the next log waits for 4.0.
                if (userVehicle == null || !userVehicle.IsReady || Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                Describe(userVehicle);
            }

            /// <summary>
            /// Subclasses override either overload; by default the user vehicle's Dynamics go to
            /// the second one, which does nothing.
            /// </summary>
            protected virtual void Describe(TellaDor.Vehicles.IUserVehicle userVehicle) => Describe(userVehicle.Dynamics);

            protected virtual void Describe(VehicleDynamics.IVehicle vehicle) { }
        }

        // The machine's HUD screen, which the GUI service shows for its key
        internal static void Screen(string machine, System.Action<GameObject> panels)
        {
            string path = Hud.Screen(machine);
            Hud.RegisterScreen(path, panels);
            var gui = Resources.Load<GameObject>(HUDInstaller.GUIServicePrefab).GetComponent<GUIService>();
            // The screens list is private, so it is read by reflection and changed in place on the
            // loaded prefab.
            var screens = (List<ScreenReference>)typeof(GUIService).GetField("screens", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gui);
            screens.Add(new ScreenReference { id = machine, prefabPath = new[] { path } });
        }

        internal static TDescriptor Panel<TDescriptor, TComponent>(GameObject screen, string name)
            where TDescriptor : AbstractHComponentDescriptor where TComponent : AbstractHComponent
        {
            Hud.Panel<TDescriptor, TComponent>(screen, name);
            // Transform.Find with a plain name looks only at direct children, so the panel must
            // sit directly under screen with exactly that name.
            return screen.transform.Find(name).GetComponent<TDescriptor>();
        }

        // A cycles panel's widgets for one tool: its texts, its image, and the rows (with their pools) of its cycles
        internal static CyclesParam Cycles(Transform panel, string name)
        {
            // Each widget is a new child of panel, named name plus the part; for example, a name
            // of "Bucket" gives "BucketSubcycleTime".
            GameObject Go(string part)
            {
                var go = new GameObject(name + part);
                go.transform.SetParent(panel, false);
                return go;
            }
            TextMeshProUGUI Text(string part) => Go(part).AddComponent<TextMeshProUGUI>();
            GameObject Row(string part)
            {
                // The row's texts are made by Text, so they sit beside the row under panel rather
                // than inside it.
                var row = Go(part);
                var info = row.AddComponent<UICyclesInfo>();
                info.cycleNum = Text(part + "Num");
                info.cycleTons = Text(part + "Tons");
                info.cycleTime = Text(part + "Time");
                return row;
            }
            return new CyclesParam
            {
                actualSubcycleNum = Text("SubcycleNum"), actualSubcycleTime = Text("SubcycleTime"), actualSubcyclePercentage = Text("SubcyclePercentage"),
                actualSubcycleTons = Text("SubcycleTons"), actualSubcycleImage = Go("SubcycleImage").AddComponent<Image>(), actualDumperNum = Text("DumperNum"),
                actualCycleTime = Text("CycleTime"), actualCycleTons = Text("CycleTons"), actualCycleKM = Text("CycleKM"), actualCycleKMH = Text("CycleKMH"),
                subcycleGO = Row("Subcycle"), cycleGO = Row("Cycle"), subcycleGOPool = Go("SubcyclePool"), cycleGOPool = Go("CyclePool"),
                subcycleGOContent = Go("SubcycleContent"), cycleGOContent = Go("CycleContent"),
            };
        }
    }
}
