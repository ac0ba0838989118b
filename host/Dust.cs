/*
 * Adds dust effects to a vehicle. A pivot goes under its Model at the rear, a Dust prefab with one
 * particle system is handed to the root's DustParticleComponent, and a WheelsDust prefab with two
 * rear wheel systems goes to MultiDustParticleComponent. DustLog on the root reports what is
 * spawned under the pivot whenever that changes.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleDynamics.Descriptors;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// Edits the vehicle's loaded Model and Root prefabs in place. halfTrack places the wheel
        /// systems sideways, and rearZ places the pivot along the length.
        /// </summary>
        static void Dust(System.Func<string, GameObject> prefab, string vehicle, float halfTrack, float rearZ)
        {
            string pieces = "Vehicles/" + vehicle + "/";
            var pivot = new GameObject("DustPivot");
            pivot.transform.SetParent(Resources.Load<GameObject>(pieces + "Model").transform, false);
            pivot.transform.localPosition = new Vector3(0f, 0.1f, rearZ);
            pivot.transform.parent.gameObject.AddComponent<DustParticleDescriptor>().particlePivot = pivot.transform;

            var root = Resources.Load<GameObject>(pieces + "Root");
            var dust = prefab(pieces + "Dust");
            dust.AddComponent<NetworkIdentity>();
            var system = dust.AddComponent<ParticleSystem>();
            // The main module writes through to its system, so setting startSpeed on the copy
            // still takes effect.
            var main = system.main;
            main.startSpeed = 2f;
            root.AddComponent<DustParticleComponent>()._particleSystem = system;

            var wheels = prefab(pieces + "WheelsDust");
            wheels.AddComponent<NetworkIdentity>();
            // A halfTrack of 1.5 puts the left system at x = -1.5 and the right one at x = 1.5.
            foreach (var (name, x) in new[] { ("RearLeft", -halfTrack), ("RearRight", halfTrack) })
            {
                var wheel = new GameObject(name);
                wheel.transform.SetParent(wheels.transform, false);
                wheel.transform.localPosition = new Vector3(x, 0f, 0f);
                wheel.AddComponent<ParticleSystem>();
            }
            root.AddComponent<MultiDustParticleComponent>()._particleGO = wheels;
            root.AddComponent<DustLog>();
        }

        public class DustLog : MonoBehaviour
        {
            /// <summary>
            /// It starts empty, so a pivot with nothing under it logs nothing.
            /// </summary>
            string logged = "";

            void LateUpdate()
            {
                var userVehicle = GetComponent<BaseUserVehicle>();
                var pivot = userVehicle != null && userVehicle.IsReady ? userVehicle.GetComponentInVehicle<DustParticleDescriptor>()?.particlePivot : null;
                if (pivot == null)
                    return;
                var parts = new List<string>();
                // A child with its own system is the single dust, reported by its emission. Any
                // other child is a wheel group, counted by its playing systems.
                foreach (Transform spawned in pivot)
                {
                    var system = spawned.GetComponent<ParticleSystem>();
                    if (system != null)
                    {
                        parts.Add("emission " + (system.emission.enabled ? "on" : "off"));
                        continue;
                    }
                    int playing = 0;
                    foreach (Transform child in spawned)
                        if (child.GetComponent<ParticleSystem>()?.isPlaying == true)
                            playing++;
                    parts.Add(string.Format("{0} of {1} wheel systems playing", playing, spawned.childCount));
                }
                string state = string.Join(", ", parts);
                if (state == logged)
                    return;
                logged = state;
                // The factor 3.6 converts m/s to km/h: 10 m/s shows as 36.0.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Dust of {0} at {1:F1} s: {2} (speed {3:F1} km/h)", name, Time.time,
                    state, userVehicle.VehicleBase.speed * 3.6f));
            }
        }
    }
}
