using UnityEngine;

namespace VehicleDynamics.Descriptors
{
    /// <summary>Where the machine's dust comes out: its particles hang from the pivot.</summary>
    public class DustParticleDescriptor : MonoBehaviour
    {
        public Transform particlePivot;
    }
}
