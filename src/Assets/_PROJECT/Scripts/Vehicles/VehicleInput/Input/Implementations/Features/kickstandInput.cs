/*
 * Mirrors the kickstand button onto the kickstand component: Init mounts or dismounts it from the
 * button's current state and subscribes handlers so that a press mounts and a release dismounts.
 * Dispose removes both handlers.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class kickstandInput : BaseInputModule
   {

      [ActionIdProperty(typeof(RewiredActions))]
      public int kickstandId = 234;
      private IKickstand kickStand;

      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         kickStand = v.GetInteriorComponent<IKickstand>();
         var mountInit = inputService.GetButton(kickstandId);
         kickStand.Mount(mountInit);
         inputService.SubscribeButtonPressed(OnMount, kickstandId);
         inputService.SubscribeButtonReleased(OnDismount, kickstandId);
      }

      

      private void OnMount(InputEventData obj)  =>  kickStand.Mount(true);
      private void OnDismount(InputEventData obj)  =>  kickStand.Mount(false);
      public override void Dispose()
      {
         // Without an input service there are no handlers to remove.
         if (inputService == null) return;

         inputService.UnsubscribeButtonPressed(OnMount, kickstandId);
         inputService.UnsubscribeButtonReleased(OnDismount, kickstandId);
      }
   }
}
