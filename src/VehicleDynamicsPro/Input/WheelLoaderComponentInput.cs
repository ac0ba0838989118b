/*
 * Once ready, each frame it reads the block button. While blocked it returns before writing, so
 * the last boom and bucket commands stay on the component. Otherwise it copies the boom and bucket
 * axes.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;
	using UnityEngine;

	[Serializable]
	public class WheelLoaderComponentInput : VehicleComponentInput<IWheelLoaderAGX>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int boomId = 252;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bucketId = 253;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int floatingModeId = 588;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int inputsBlockedId = 539;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int blockSticksId = 501;

		public override void Update()
		{
			if( !isReady )
				return;

			component.InputsBlocked = inputService.GetButton( inputsBlockedId );

			if( component.InputsBlocked )
				return;

			component.NormalizedBoomSpeedCmd = inputService.GetAxis( boomId );
			component.NormalizedBucketSpeedCmd = inputService.GetAxis( bucketId );

			// GetButtonDown is true only on the frame the button is pressed. Here this module only
			// ever passes true, so it never switches floating mode off.
			if( inputService.GetButtonDown( floatingModeId ) )
				component.FloatingModeEnabled( true );
		}
	}
}
