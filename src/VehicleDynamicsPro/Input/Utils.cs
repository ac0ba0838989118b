namespace VehicleDynamics.Input.Utilities
{
	using UnityEngine;

	public static class Utils
	{
		/// <summary>A value as the integer that the physics data bus holds: the value times the scale (e.g. 0..1 as 0..10000).</summary>
		public static int Float2ODBII( float value, float scale )
		{
			return Mathf.RoundToInt( value * scale );
		}
	}
}
