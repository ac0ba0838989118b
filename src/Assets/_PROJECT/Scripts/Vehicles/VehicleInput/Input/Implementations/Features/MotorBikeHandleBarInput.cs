/*
 * On each physics step, copies the axis for inputActionId onto the SteerInput of the motorcycle
 * lean component found in Init.
 */
using System;
using UnityEngine;
using Rewired;


namespace VehicleDynamics.Input
{
	[Serializable]
	public class MotorBikeHandleBarInput : BaseInputModule
	{
		[ActionIdProperty(typeof(RewiredActions))]
		public int inputActionId;
		[ConstPopup(typeof(VehiclePhysics.InputData))]
		public int axisId;


		private IMotorcycleLean _leanController;
		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);
			_leanController = v.GetInteriorComponent<IMotorcycleLean>();
		}

		/// <summary>
		/// Because this runs in FixedUpdate, the steer value is refreshed at the physics rate
		/// rather than once per rendered frame.
		/// </summary>
		public override void FixedUpdate()
		{
			float steerInput = inputService.GetAxis(inputActionId);
			_leanController.SteerInput = steerInput;
		}
	}
}
