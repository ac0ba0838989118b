/*
 * The speed limiter stays enabled every frame except while the disable button is held.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using TellaDor.Services;

	using VehicleDynamics;

	[Serializable]
	public class SafetySpeedLimiterInput : VehicleComponentInput<ISafetySpeedLimiter>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int disableSpeedLimiterId = 517;

		public override void Update()
		{
			component.IsSpeedControlEnabled = !inputService.GetButton( disableSpeedLimiterId );
		}
	}
}
