/*
 * Adds two stabilizer legs to a machine's physics object, each with a joint at a mirrored place 1
 * m either side of the middle. It reports their position ratios as one log line when the built
 * vehicle exposes IStabilizers.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VehicleDynamics;

namespace Host
{
    public static partial class Vehicles
    {
        static void Stabilizers(GameObject go)
        {
            var legs = go.AddComponent<VehiclePhysics.Specialized.StabilizersControl>();
            legs.leftStabilizer.joint = VehicleJoint(go, "LeftStabilizer", new Vector3(-1f, 0.8f, -2.4f));
            legs.rightStabilizer.joint = VehicleJoint(go, "RightStabilizer", new Vector3(1f, 0.8f, -2.4f));
        }

        static IEnumerable<string> StabilizersState(IVehicle vehicle)
        {
            var legs = vehicle.GetInteriorComponent<IStabilizers>();
            // Without stabilizers the sequence is empty, not null.
            if (legs != null)
                yield return string.Format(CultureInfo.InvariantCulture, "stabilizers left {0:F2}, right {1:F2}", legs.LeftPositionRatio, legs.RightPositionRatio);
        }
    }
}
