using UnityEngine;

namespace VehicleDynamics
{
    // A container handler's spreader: the head on the last rotor of its controller, which carries the beams and their
    // twist locks
    public class Spreader : MonoBehaviour, ISpreader
    {
        public Transform GetSpreader()
        {
            return GetComponentInChildren<SpreaderController>().rotorB.transform;
        }
    }
}
