/*
 * On each physics step, copies the axis for inputActionId onto the SteerInput of the handlebar
 * controller resolved in Init. Init must run first, since FixedUpdate uses that controller without
 * a null check.
 */
using System;
using UnityEngine;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
   [Serializable]
   public class MotorcycleHandlebarInput: BaseInputModule
	{
      [ActionIdProperty(typeof(RewiredActions))]
      public int inputActionId;
      [ConstPopup(typeof(VehiclePhysics.InputData))]
      public int axisId;

      private IHandlebarController _handlebarController;
      public override void Init(IVehicle v, IInputService inputService)
      {
         base.Init(v, inputService);
         _handlebarController = v.GetInteriorComponent<IHandlebarController>();
      }

      public override void FixedUpdate()
      {
         float steerInput = inputService.GetAxis(inputActionId);
         _handlebarController.SteerInput = steerInput;
      } 
   }
}
