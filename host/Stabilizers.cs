using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VehicleDynamics;

namespace Host
{
    /// <summary>
    /// The JCB 3CX's stabiliser legs at the back: VPP's StabilizersControl on its physics, which the backhoe loader's
    /// Stabilizers (IStabilizers, published by StabilizersWriter) works while the engine runs, by their levers
    /// (StabilizersInput: Machinery_StabilizerLeftDown and ...Up, the same for the right).
    /// </summary>
    public static partial class Vehicles
    {
        static void Stabilizers(GameObject go)
        {
            var legs = go.AddComponent<VehiclePhysics.Specialized.StabilizersControl>();
            legs.leftStabilizer.joint = VehicleJoint(go, "LeftStabilizer", new Vector3(-1f, 0.8f, -2.4f));
            legs.rightStabilizer.joint = VehicleJoint(go, "RightStabilizer", new Vector3(1f, 0.8f, -2.4f));
        }

        /// <summary>The legs' positions (0 up, 1 down), for the state log.</summary>
        static IEnumerable<string> StabilizersState(IVehicle vehicle)
        {
            var legs = vehicle.GetInteriorComponent<IStabilizers>();
            if (legs != null)
                yield return string.Format(CultureInfo.InvariantCulture, "stabilizers left {0:F2}, right {1:F2}", legs.LeftPositionRatio, legs.RightPositionRatio);
        }
    }
}
