/*
 * Takes a scalar input and reports it together with a raw force value and a resulting force
 * vector.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IManeuver 
    {
        void SetInput(float input);
        float Input { get; }
        float RawForce { get; }
        Vector3 ResultForce { get; }
    }
}
