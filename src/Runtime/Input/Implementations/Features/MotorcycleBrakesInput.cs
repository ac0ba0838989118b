/*
 * On each physics step, passes the front and rear brake axes straight to the vehicle brakes
 * component, front first. RearBrakingDistribution is an alternative split that moves a share of
 * the rear input to the front brake.
 */
using UnityEngine;
using Rewired;
using TellaDor.Services;
using System;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class MotorcycleBrakesInput : VehicleComponentInput<IVehicleBrakes>
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int frontBrakeId = 231;
      [ActionIdProperty(typeof(RewiredActions))]
      public int rearBrakeId = 232;

      [Range( 0, 1)]
      [SerializeField] private float nRearBrakePercent;

      #region Set Functions
      public override void FixedUpdate()
      {
         SetFrontBrake();
         SetRearBrake();
      }

      private void SetFrontBrake()
      {     
         float brakeInput = inputService.GetAxis(frontBrakeId);
         component.SetFrontBrakeInput(brakeInput);
      }

      private void SetRearBrake()
      {
         var brakeInput = inputService.GetAxis(rearBrakeId);
         component.SetRearBrakeInput(brakeInput);
      }

      /// <summary>
      /// Example: nRearBrakePercent 0.3 and a rear axis of 1 send 0.3 to the rear and add 0.7 to
      /// the front, so a front axis of 0.5 becomes 1.2; the sum is not clamped here.
      /// </summary>
      private void RearBrakingDistribution(float nRearBrakePercent)
      {
         var rearInput = inputService.GetAxis(rearBrakeId);
         var frontComponent = 1f - nRearBrakePercent;
         var inputToFrontBrake = rearInput * frontComponent;
         var inputToRearBrake = rearInput * nRearBrakePercent;
         component.SetFrontBrakeInput(inputService.GetAxis(frontBrakeId) + inputToFrontBrake);
         component.SetRearBrakeInput(inputToRearBrake);
      }
      #endregion
   }
}
