/*
 * Builds a ripper from the vehicle's rearmost wheel-loader control, meaning the one whose boom
 * joint has the lowest z in the vehicle's local space. Lift and tilt handling, with engine gating,
 * comes from WheelLoaderWrapperBase.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Ripper : WheelLoaderWrapperBase, IRipper
    {
        /// <summary>
        /// Only stored here. The base class's SetLiftInput and SetTiltInput do not read it.
        /// </summary>
        public bool InputsBlocked { get; set; }
        public static Ripper CreateIfRipper(Vehicle vehicle)
        {
            // Returns null when no WheelLoaderControl exists among the children, including
            // inactive ones.
            WheelLoaderControl wheelLoaderControl = GetBackWheelLoader(vehicle.VehicleBase);
            if(wheelLoaderControl != null)
            {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new Ripper(wheelLoaderControl, engine);

            }
            return null;
        }

        private static WheelLoaderControl GetBackWheelLoader(VehiclePhysics.VehicleBase vehicleBase)
        {
            WheelLoaderControl returnVal = null;
            // Starting at positive infinity lets the first loader win. The strict less-than keeps
            // the earlier loader when two boom joints have equal z.
            float lessZ = float.PositiveInfinity;

            foreach (var wheelLoader in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true))
            {
                Transform boomTransform = wheelLoader.boomJoint.transform;
                Vector3 vehicleRelativePosition = 
                    vehicleBase.transform.InverseTransformPoint(boomTransform.position);

                if(vehicleRelativePosition.z < lessZ)
                {
                    lessZ = vehicleRelativePosition.z;
                    returnVal = wheelLoader;
                }
            }

            return returnVal;
        }

        private Ripper(WheelLoaderControl wheelLoaderControl, IEngine engine) : base(wheelLoaderControl, engine)
        {

        }
    }
}
