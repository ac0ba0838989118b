/*
 * While the component is ready, passes the rear camera button's held state to it on each frame, so
 * the view follows the button directly.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class RearCameraInput : VehicleComponentInput<IRearCamera>
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int rearCamera = 607;

      public override void Update()
      {
         if (!IsReady())
            return;

         component.RearCamera(inputService.GetButton(rearCamera));
      }
   }
}
