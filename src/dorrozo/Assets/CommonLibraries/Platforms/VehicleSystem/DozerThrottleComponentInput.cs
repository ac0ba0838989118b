/*
 * Each frame, sets the dozer throttle to the hand accelerator axis minus the decelerator axis,
 * floored at zero.
 */
using System;
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class DozerThrottleComponentInput : VehicleComponentInput<IThrotle>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int deceleratorInputId = 26;
    [ActionIdProperty(typeof (RewiredActions))]
    public int handAcceleratorInputId = 278;

    public override void Update()
    {
      float axis = this.inputService.GetAxis(this.deceleratorInputId);
      float num = this.inputService.GetAxis(this.handAcceleratorInputId) - axis;
      // Hand 0.8 and decelerator 0.3 give 0.5; hand 0.2 and decelerator 0.6 give -0.4, stored as
      // 0. No upper limit is applied.
      this.component.NormalizedThrotle = (double) num < 0.0 ? 0.0f : num;
    }
  }
}
