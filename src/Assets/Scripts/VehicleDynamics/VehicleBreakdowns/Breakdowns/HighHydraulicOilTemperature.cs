/*
 * Fault with no vehicle effect of its own; it only sets the base flag and raises its events.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
    [Serializable]
    public class HighHydraulicOilTemperature : Breakdown
    {
        public override Id Id => Id.HighHydraulicOilTemperature;

        public override string Locution => "Locution_1682";
    }
}
