/*
 * On each frame, sends the load-dump and parking brake buttons and separate service and retarder
 * axes to the hauler brakes component. It then calls the component's Update once all four values
 * are set.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class RigidFrameHaulerBrakesInput: VehicleComponentInput<IRigidFrameHaulerBrakes>
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int loadingBrakeID = 498;
      [ActionIdProperty(typeof(RewiredActions))]
      public int parkingBrakeID = 29;
      /// <summary>
      /// There is no default id, so serviceBrakeID is 0 until it is set in the inspector.
      /// </summary>
      [ActionIdProperty(typeof(RewiredActions))]
      public int serviceBrakeID;
      [ActionIdProperty(typeof(RewiredActions))]
      public int retarderPedalID = 499;
      public override void Update()
      {
         component.SetLoadDumpBrake(inputService.GetButton(loadingBrakeID));
         component.SetParkingBrake(inputService.GetButton(parkingBrakeID));
         component.SetServiceBrake(inputService.GetAxis(serviceBrakeID));
         component.SetRetarderBrake(inputService.GetAxis(retarderPedalID));
         component.Update();
      }
   }
}
