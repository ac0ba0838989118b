/*
 * Component that holds one tire friction setting for the front tires.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public class FrontRearTires : MonoBehaviour
    {
        public TireFriction frontTires;
    }
}
