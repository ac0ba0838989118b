/*
 * Records whether the kickstand is mounted; Mount only stores the flag.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class Kickstand : MonoBehaviour, IKickstand
    {
        public bool IsMounted { get; private set; }

        public void Mount(bool isMounted)
        {
            IsMounted = isMounted;
        }
    }
}
