/*
 * On each frame, passes the load-dump and parking brake buttons and a combined retarder and
 * service brake axis to the hauler brakes component. It then calls the component's Update once all
 * three values are set.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class IxberiaBrakesInput: VehicleComponentInput<IRigidFrameHaulerBrakes>
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int loadingBrakeID = 498;
      [ActionIdProperty(typeof(RewiredActions))]
      public int parkingBrakeID = 29;
      /// <summary>
      /// There is no default id, so the value is 0 unless it is set in the inspector.
      /// </summary>
      [ActionIdProperty(typeof(RewiredActions))]
      public int retarderAndServiceBrakeID;
      public override void Update()
      {
         component.SetLoadDumpBrake(inputService.GetButton(loadingBrakeID));
         component.SetParkingBrake(inputService.GetButton(parkingBrakeID));
         component.SetRetarderAndServiceBrake(inputService.GetAxis(retarderAndServiceBrakeID));
         component.Update();
      }
   }
}
