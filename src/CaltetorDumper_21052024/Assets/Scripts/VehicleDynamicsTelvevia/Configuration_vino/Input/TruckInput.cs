/*
 * Declares a truck input that adds nothing to BrakesInput and uses its behaviour unchanged.
 */
using UnityEngine;

namespace VehicleDynamics.Input
{
    public class TruckInput : BrakesInput
    {
    }
}
