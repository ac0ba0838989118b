using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The kickstand of a motorcycle, where the vehicle's dynamics find it: mounted (down) while the rider has it out,
    /// until it is folded up again.
    /// </summary>
    public class Kickstand : MonoBehaviour, IKickstand
    {
        public bool IsMounted { get; private set; }

        public void Mount(bool isMounted)
        {
            IsMounted = isMounted;
        }
    }
}
