/*
 * A serializable class with no fields.
 */
using System;

namespace VehicleDynamics
{
    [Serializable]
    public class ShovelLoadParameters
    {
    }
}
