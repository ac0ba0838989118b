/*
 * Once ready, it copies the throttle axis each frame. It calls LockThrottle every frame the lock
 * button is held and UnlockThrottle otherwise, so the lock lasts only while the button is held.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	[Serializable]
	public class XEThrottleComponentInput : VehicleComponentInput<IXEThrottle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int ThrottleAxis = 26;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int LockedThrottleId = 585;

		public override void Update()
		{
			if( !IsReady() )
				return;

			var input = inputService.GetAxis( ThrottleAxis );

			component.NormalizedThrottle = input;

			if( inputService.GetButton( LockedThrottleId ) )
				component.LockThrottle();
			else
				component.UnlockThrottle();
		}
	}
}
