/*
 * On each physics step, reports to the inherited ignition controller whether starting is blocked,
 * and then the key state. Ignition is blocked while the kill switch or kickstand button is held,
 * or while the rear brake is released and the key is not Off.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;


namespace VehicleDynamics.Input
{
   [Serializable]
   public class ScooterIgnitionInput : VehicleKeyInput
   {
      [ActionIdProperty(typeof(RewiredActions))]
      public int killSwitchButton = 233;
      [ActionIdProperty(typeof(RewiredActions))]
      public int kickStandButton = 234;
      [ActionIdProperty(typeof(RewiredActions))]
      public int RearBrake = 232;

      [Header("Debug inputs")]
      [SerializeField] private bool _killSwitchState;
      [SerializeField] private bool _kickStandState;
      [SerializeField] private bool _rearBrakeState;
      [SerializeField] private IgnitionState _keyStatus;
      [SerializeField] private bool _isBlocked;




      private IGearbox gearbox;
      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         gearbox = v.GetInteriorComponent<IGearbox>();
      }
      public override void FixedUpdate()
      {
         _isBlocked = GetIgnitionBlocked();
         ignitionController.SetBlocked(_isBlocked);
         _keyStatus = GetKeyStatus();
         ignitionController.SetKeyStatus(_keyStatus);
      }
      private bool GetIgnitionBlocked()
      {
         if ((_killSwitchState = inputService.GetButton(killSwitchButton))) return true;
         if ((_kickStandState = inputService.GetButton(kickStandButton))) return true;
         // Once an earlier button blocks, the later reads are skipped, so _kickStandState and
         // _rearBrakeState can keep older values; GetKeyStatus is called here and again in
         // FixedUpdate.
         return !(_rearBrakeState = inputService.GetButton(RearBrake)) && GetKeyStatus() != IgnitionState.Off;
      }
   }
}
