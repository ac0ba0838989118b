/*
 * On each frame, copies two lean axes onto the motorcycle lean component resolved in Init, one
 * from the seat sensors and one from an inclinometer. Init must run first, because Update uses
 * that component without a check.
 */
using Rewired;
using TellaDor.Services;
using System;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class LeanInput : BaseInputModule
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int leanBasedOnSeatSensorsId = 230;

		[ActionIdProperty(typeof(RewiredActions))]
		public int leanBasedOnInclinometerId = 395;

		private IMotorcycleLean leanController;

      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         leanController = v.GetInteriorComponent<IMotorcycleLean>();
      }
      public override void Update()
      {
         float leanBasedOnSeatSensors = inputService.GetAxis(leanBasedOnSeatSensorsId);
         leanController.LeanBasedOnSeatSensors = leanBasedOnSeatSensors;

			// The two axes are written independently, and each reflects only its own action id.
			float leanBasedOnInclinometer = inputService.GetAxis(leanBasedOnInclinometerId);
			leanController.LeanBasedOnInclinometer = leanBasedOnInclinometer;
		}
   }
}
