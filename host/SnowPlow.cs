/*
 * Builds the snow plough as a VPP truck. Its root gets truck input with one extra breakdown button
 * for the hydraulics, the snow removal input and the log, and the Root prefab's breakdown
 * controller gets the matching failure. The physics starts from TruckPhysics and adds the plough,
 * a descriptor that animates a lift arm and two blades, each blade's cleaners, snow particles and
 * colliders for both modes, and the behaviour that syncs the blades. SnowPlowLog writes the
 * plough's state when it changes and at most once each second.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleFactory;

namespace Host
{
    public static partial class Vehicles
    {
        public const string SnowPlough = "Snow_Plough";

        // The snow plough: the truck with its two blades in front, on the plough's own input rig, and the instructor's
        // button that breaks its hydraulics
        static MotorVehiclePieceCollection SnowPlowPieces(System.Func<string, GameObject> prefab)
        {
            var plough = VppPieces(prefab, SnowPlough, UserVehicleId.Snow_Plough, SnowPlowPhysics, root =>
            {
                root.AddComponent<ComponentsMotorVehicle>();
                root.AddComponent<UserVehicleMotor>();
                // The button maps its action to the integer value of the hydraulic failure's Id.
                TruckInput(root, new BreakdownInput { breakdowns = new List<BaseInputModule.InputToValue> {
                    new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_Break_Hydraulic_System, value = (int)Id.SnowPlowHydraulicFailure } } });
                root.AddComponent<SnowRemovalVehicleInput>().snowPlowInput = new SnowPlowInput();
                root.AddComponent<SnowPlowLog>();
            });
            // The Root prefab must already carry a BaseBreakdownController, or this line throws.
            Resources.Load<GameObject>("Vehicles/" + SnowPlough + "/Root").GetComponent<BaseBreakdownController>().breakdowns.Add(new SnowPlowHydraulicFailure());
            plough.lightsPrefab = Lights(prefab, SnowPlough);
            Resources.Register(UserVehicleHelper.InfractionsFolder + SnowPlough, Infractions.Filter(TellaDor.Services.Infraction.InfractionId.NoLightsWhileDriving));
            return plough;
        }

        // The truck with the plough's frame in front: its lift arm, and a blade a side on it, each with its cleaner, its
        // snow's particles and its colliders of the two modes; the blades' parts go on the network as the physics' children
        static void SnowPlowPhysics(GameObject go)
        {
            TruckPhysics(go);
            go.AddComponent<SnowPlow>();
            var descriptor = go.AddComponent<SnowPlowDescriptor>();
            var arm = new GameObject("LiftArm");
            arm.transform.SetParent(go.transform, false);
            // The arm sits 0.8 m up and 4 m ahead of the physics' origin, and its lift animates
            // from 0 to -20 deg.
            arm.transform.localPosition = new Vector3(0f, 0.8f, 4f);
            descriptor.snowplowContainer.LiftBladeContainer = new List<SnowPlowDescriptor.AnimComponent> { new SnowPlowDescriptor.AnimComponent { Component = arm, RotationA = 0f, RotationB = -20f } };
            descriptor.snowplowContainer.RotateLeftBladeContainer = new List<SnowPlowDescriptor.AnimComponent>();
            descriptor.snowplowContainer.RotateRightBladeContainer = new List<SnowPlowDescriptor.AnimComponent>();
            // Each pair gives a blade's side and its offset across the arm: -0.7 m on the left,
            // 0.7 m on the right, both 0.5 m ahead of the arm.
            foreach (var (side, x) in new[] { (BladeParticleSystem.BladePosition.Left, -0.7f), (BladeParticleSystem.BladePosition.Right, 0.7f) })
            {
                var blade = new GameObject(side + "Blade");
                blade.transform.SetParent(arm.transform, false);
                blade.transform.localPosition = new Vector3(x, 0f, 0.5f);
                (side == BladeParticleSystem.BladePosition.Left ? descriptor.snowplowContainer.RotateLeftBladeContainer : descriptor.snowplowContainer.RotateRightBladeContainer)
                    .Add(new SnowPlowDescriptor.AnimComponent { Component = blade, RotationA = -30f, RotationB = 30f });
                // Parents each part to the current blade. Of the four parts, only the normal
                // mode's collider starts active.
                GameObject Child(string name, bool active)
                {
                    var child = new GameObject(name);
                    child.transform.SetParent(blade.transform, false);
                    child.SetActive(active);
                    return child;
                }
                descriptor.snowPlowObjects.Add(new SnowPlowDescriptor.SnowPlowObjects
                {
                    _cleaners = Child("Cleaners", false),
                    _particleSystem = new BladeParticleSystem { particleSystemGO = Child("Snow", false), bladePosition = side },
                    _floatingModeCollider = Child("FloatingCollider", false),
                    _normalModeCollider = Child("NormalCollider", true),
                });
            }
            // The surface is cast from the lift arm's position.
            descriptor.surfaceCastPosition = arm.transform;
            NetAuthorityBehaviour.AddTo(go, typeof(SnowplowBladesSync));
        }

        // The plough's state once a second, and at once when its control, mode, hydraulics or clearing change
        public class SnowPlowLog : MonoBehaviour
        {
            /// <summary>
            /// last holds the change key of the last logged line, and second holds the whole second
            /// in which it was logged.
            /// </summary>
            string last;
            int second;

            void Update()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                // Nothing is logged until the user vehicle is ready and its dynamics have a snow
                // plough.
                var plough = userVehicle != null && userVehicle.IsReady ? userVehicle.Dynamics.GetInteriorComponent<ISnowPlow>() : null;
                if (plough == null)
                    return;
                string state = string.Format(CultureInfo.InvariantCulture,
                    "blade control {0}, blades {1:F2} m{2}{3}, left {4:F0} deg, right {5:F0} deg{6}, clearing {7}, salt {8}",
                    plough.BladeControlEnabled ? "on" : "off", plough.Lift, plough.Lift <= 0f ? " (on the ground)" : "",
                    plough.IsInFloatingMode ? ", floating" : "", plough.LeftBlade.Turn, plough.RightBlade.Turn,
                    plough.IsHydraulicFailure ? ", hydraulics failed" : "", plough.LeftBlade.RemovingRate + plough.RightBlade.RemovingRate > 0f ? "snow" : "none",
                    plough.SaltSpreader.IsOn ? "on" : "off");
                // The key joins five booleans; clearing is read back from the text of state.
                // Example: "True False False False True" means control on, blades off the ground,
                // no floating, hydraulics working, snow being cleared.
                string changes = string.Join(" ", plough.BladeControlEnabled, plough.Lift <= 0f, plough.IsInFloatingMode, plough.IsHydraulicFailure, state.Contains("clearing snow"));
                // The line is logged when the key changes, or else when a new whole second begins:
                // with the same key at 5.3 s after a line at 5.1 s, nothing is logged.
                if (changes == last && Mathf.FloorToInt(Time.time) <= second)
                    return;
                last = changes;
                second = Mathf.FloorToInt(Time.time);
                // The cleared snow is the sum of both blades' accumulated amounts.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Snow plough at {0:0.0} s: {1}, snow cleared {2:F1} m3", Time.time, state,
                    plough.LeftBlade.SnowRemovedAccumulated + plough.RightBlade.SnowRemovedAccumulated));
            }
        }
    }
}
