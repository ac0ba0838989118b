using UnityEngine;

namespace DynamicWind.RegionWind
{
    /// <summary>The wind's drag force on the machine: its magnitude, in newtons.</summary>
    public interface IDragForce
    {
        float ForceMagnitude { get; }

        /// <summary>The air's velocity relative to the machine, in the machine's axes.</summary>
        Vector3 LocalVelocity { get; }

        /// <summary>Something over the machine (a roof, a tunnel) shelters it from the wind.</summary>
        bool HasOcclusion { get; }
    }
}
