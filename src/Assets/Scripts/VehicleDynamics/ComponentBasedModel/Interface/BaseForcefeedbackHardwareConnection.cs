/*
 * Abstract force-feedback component base holding pitch and roll inversion flags.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public abstract class BaseForcefeedbackHardwareConnection : MonoBehaviour
    {
        public bool InvertPitch { get; set; }

        public bool InvertRoll { get; set; }
    }
}
