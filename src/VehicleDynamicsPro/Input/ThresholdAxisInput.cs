/*
 * Zeroes the base axis input when its size is below threshold, so 0.03 becomes 0 and 0.06 passes
 * unchanged.
 */
namespace VehicleDynamics.Input
{
	using System;
	using UnityEngine;

	[Serializable]
	public class ThresholdAxisInput : AxisInput
	{
		[Range( 0, 1 )]
		public float threshold = 0.05f;

		protected override float GetInput()
		{
			float input = base.GetInput();
			return Mathf.Abs( input ) < threshold ? 0 : input;
		}
	}
}
