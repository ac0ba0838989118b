using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The base of a machine's connection to the motion hardware that moves with it. When the operator sits facing
    /// the back of the machine, the pitch and the roll that the hardware reproduces are inverted.
    /// </summary>
    public abstract class BaseForcefeedbackHardwareConnection : MonoBehaviour
    {
        public bool InvertPitch { get; set; }

        public bool InvertRoll { get; set; }
    }
}
