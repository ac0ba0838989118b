/*
 * Scales a float and rounds it to the nearest int, so 2.5 scaled by 10 gives 25.
 */
namespace VehicleDynamics.Input.Utilities
{
	using UnityEngine;

	public static class Utils
	{
		public static int Float2ODBII( float value, float scale )
		{
			return Mathf.RoundToInt( value * scale );
		}
	}
}
