using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    /// <summary>The tyres of a vehicle whose front wheels have other tyres than the rear ones: the front tyres' friction.</summary>
    public class FrontRearTires : MonoBehaviour
    {
        public TireFriction frontTires;
    }
}
