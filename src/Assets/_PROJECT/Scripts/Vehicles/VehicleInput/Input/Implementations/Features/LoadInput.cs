/*
 * Maps five buttons to load levels on the vehicle's load manager: the first empties the load, and
 * the others set the 25, 50, 75 or 100 percent bucket. Update does nothing until IsReady is true,
 * and GetButtonDown makes a held button act only once per press.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace VehicleDynamics.Input
{
	[Serializable]
	public class LoadInput : VehicleComponentInput<ILoadManager>
	{
		[ActionIdProperty(typeof(RewiredActions))]
		public int weight0 = 154;
		[ActionIdProperty(typeof(RewiredActions))]
		public int weight25 = 155;
		[ActionIdProperty(typeof(RewiredActions))]
		public int weight50 = 156;
		[ActionIdProperty(typeof(RewiredActions))]
		public int weight75 = 157;
		[ActionIdProperty(typeof(RewiredActions))]
		public int weight100 = 158;

		
		private Dictionary<int, Action> onPressedActions = new Dictionary<int, Action>();

		private ILoadManager loadManager;
		public override void Update()
		{
			if (!IsReady())
				return;

			// The checks are independent, so buttons that go down in the same frame all run in
			// this order, and the highest one pressed runs last.
			if (inputService.GetButtonDown(weight0)) component.ResetContent();
			if (inputService.GetButtonDown(weight25)) component.Set25PercentBucket();
			if (inputService.GetButtonDown(weight50)) component.Set50PercentBucket();
			if (inputService.GetButtonDown(weight75)) component.Set75PercentBucket();
			if (inputService.GetButtonDown(weight100)) component.Set100PercentBucket();
		}
	}
}
