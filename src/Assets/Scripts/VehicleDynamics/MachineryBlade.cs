/*
 * Wraps a vehicle's front wheel loader control as a machinery blade that exposes live boom and
 * bucket positions. Instances come only from CreateIfMachineryBlade, which finds the loader and
 * the vehicle's engine and passes both to the base constructor.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class MachineryBlade : WheelLoaderWrapperBase, IMachineryBlade
    {
        private readonly WheelLoaderControl wheelLoaderControl;

        public static MachineryBlade CreateIfMachineryBlade(Vehicle vehicle)
        {
            WheelLoaderControl wheelLoaderControl = GetFrontWheelLoader(vehicle.VehicleBase);
            // A vehicle without any WheelLoaderControl gets null, so callers must check the
            // result.
            if (wheelLoaderControl != null)
            {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new MachineryBlade(wheelLoaderControl, engine);
            }
            return null;
        }

        private static WheelLoaderControl GetFrontWheelLoader(VehiclePhysics.VehicleBase vehicleBase)
        {
            WheelLoaderControl frontWheelLoader = null;
            float greatestZ = float.NegativeInfinity;

            // Inactive children count too; the loader whose boom joint lies furthest along the
            // vehicle's local z axis wins, and null is returned when there is none.
            foreach (var wheelLoader in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true))
            {
                Vector3 vehicleRelativePosition = vehicleBase.transform.InverseTransformPoint(wheelLoader.boomJoint.transform.position);
                if (vehicleRelativePosition.z > greatestZ)
                {
                    greatestZ = vehicleRelativePosition.z;
                    frontWheelLoader = wheelLoader;
                }
            }

            return frontWheelLoader;
        }

        private MachineryBlade(WheelLoaderControl wheelLoaderControl, IEngine engine) : base(wheelLoaderControl, engine)
        {
            this.wheelLoaderControl = wheelLoaderControl;
        }

        public float BoomPosition => wheelLoaderControl.boomPosition;

        public float BucketPosition => wheelLoaderControl.bucketPosition;
    }
}
