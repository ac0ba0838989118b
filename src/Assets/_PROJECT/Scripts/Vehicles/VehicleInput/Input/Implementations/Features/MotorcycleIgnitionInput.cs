/*
 * On each physics step, tells the inherited ignition controller whether starting is blocked, and
 * then the key state. Ignition is blocked while the kill switch button is held, or while the
 * kickstand button is held and the gearbox is in a gear other than 0.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class MotorcycleIgnitionInput : VehicleKeyInput
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int killSwitchButton = 233;
      [ActionIdProperty(typeof(RewiredActions))]
      public int kickStandButton = 234;
      private IGearbox gearbox;
      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         gearbox = v.GetInteriorComponent<IGearbox>();
      }
      public override void FixedUpdate()
      {
         var blocked = GetIgnitionBlocked();
         ignitionController.SetBlocked(blocked);
         var keyState = GetKeyStatus();
         ignitionController.SetKeyStatus(keyState);
      }
      private bool GetIgnitionBlocked()
      {
         if (inputService.GetButton(killSwitchButton)) return true;
         // Example: kickstand held in gear 2 blocks, in gear 0 it does not; gearbox.Gear() is
         // called only while the kickstand button is held.
         if (inputService.GetButton(kickStandButton) && gearbox.Gear() != 0) return true;
         return false;
      }

   }
}
