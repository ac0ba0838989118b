/*
 * Component that only stores a Transform reference named particlePivot.
 */
using UnityEngine;

namespace VehicleDynamics.Descriptors
{
    public class DustParticleDescriptor : MonoBehaviour
    {
        public Transform particlePivot;
    }
}
