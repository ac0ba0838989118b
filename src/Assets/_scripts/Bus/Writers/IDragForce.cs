/*
 * Read-only view of drag magnitude, local air velocity and roof occlusion.
 */
using UnityEngine;

namespace DynamicWind.RegionWind
{
    public interface IDragForce
    {
        float ForceMagnitude { get; }

        Vector3 LocalVelocity { get; }

        bool HasOcclusion { get; }
    }
}
