/*
 * Overrides the base brake setter to add an automatic hold brake. When the pedal is almost
 * released and the machine is almost stopped, with throttle released or the gearbox in neutral,
 * full braking is applied and also reported as a hidden brake. The result is converted with
 * Utils.Float2ODBII and passed to SetValue under index 2.
 */
using System;
using UnityEngine;
using Rewired;
using static VehiclePhysics.Gearbox;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class MachineryBrakesInput : BrakesInput
   {

      [SerializeField][Range(0, 1)] private float brakePedalThreshold = 0.05f;
      [SerializeField][Range(0, 1)] private float throttlePedalThreshold = 0.1f;
      [SerializeField] private float minSpeed = 1;
      

      private IVehicleInput vehicleInput;
      private IVehicleRigidbody rb;
      private IGearbox gearbox;
      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         vehicleInput = v.GetInteriorComponent<IVehicleInput>();
         rb = v.GetInteriorComponent<IVehicleRigidbody>();
         gearbox = v.GetInteriorComponent<IGearbox>();
      }

      #region Set Functions
      protected override void SetBrake()
      {
         float brakeInput = inputService.GetAxis(brakeAxis);
         // Reset on every call, so the hidden brake drops to 0 as soon as any hold condition
         // fails.
         float hiddenBrake = 0;
         if (brakeInput <= brakePedalThreshold)
         {
            bool accelIsReleased = vehicleInput.Throttle() < throttlePedalThreshold;
            bool motorbikeIsStopped = rb.SpeedInMeterPerSecond() < minSpeed;
            bool gearboxIsInNeutral = GearboxEnumUtils.ToVPAutomaticGear(gearbox.GetAutomaticMode()) == AutomaticGear.N;
            // Example with the defaults: pedal 0.02, throttle 0.05 and speed 0.5 m/s give brake 1
            // and hidden brake 1; at 1.5 m/s, a pedal of 0.02 passes through unchanged.
            if ((accelIsReleased || gearboxIsInNeutral) && motorbikeIsStopped)
            {
               brakeInput = 1;
               hiddenBrake = 1;
            }
         }
         var float2OdbIIBrakeInput = Utils.Float2ODBII(brakeInput, 10000f);
         vehicleInput.SetHiddenBrake(hiddenBrake);
         SetValue(2, float2OdbIIBrakeInput);
      }

      #endregion
   }
}
