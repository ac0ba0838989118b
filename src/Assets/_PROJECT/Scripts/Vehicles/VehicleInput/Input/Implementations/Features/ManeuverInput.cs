/*
 * On each frame, passes one axis value to the maneuver component resolved in Init; Init must run
 * first or Update dereferences a null field.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class ManeuverInput : BaseInputModule
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int maneuverId = 235;

      private IManeuver maneuverController;

      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         maneuverController = v.GetInteriorComponent<IManeuver>();
      }
      public override void Update()
      {
         float axis = inputService.GetAxis(maneuverId);
         maneuverController.SetInput(axis);
      }
   }
}
