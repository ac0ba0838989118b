/*
 * Returns the transform of the spreader.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface ISpreader
    {
        Transform GetSpreader();
    }
}
