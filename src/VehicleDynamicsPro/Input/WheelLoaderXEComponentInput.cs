/*
 * Once ready, each frame it sets whether the kickout boom and bucket buttons are active from their
 * held state. On press frames it also fires the save, top-or-floating and bottom commands for the
 * boom and the bucket.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	[Serializable]
	public class WheelLoaderXEComponentInput : VehicleComponentInput<IWheelLoaderXE>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBoomId = 593;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBoomSaveId = 594;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBoomTopId = 595;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBoomBottomId = 596;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBucketId = 597;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBucketSaveId = 598;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBucketTopId = 599;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int kickOutBucketBottomId = 600;

		public override void Update()
		{
			if( !isReady )
				return;
			// These follow the held state every frame, so releasing a button sets it inactive
			// again.
			component.SetKickoutBoomButtonActive( inputService.GetButton( kickOutBoomId ) );
			component.SetKickoutBucketButtonActive( inputService.GetButton( kickOutBucketId ) );

			// Each command fires once per press, and holding the button does not repeat it. If
			// several buttons are pressed in the same frame, they all fire in the order listed
			// here.
			if( inputService.GetButtonDown( kickOutBoomSaveId ) )
				component.SaveKickoutBoomPos();

			if( inputService.GetButtonDown( kickOutBoomTopId ) )
				component.ActivateKickoutBoomTopOrFloatingMode();

			if( inputService.GetButtonDown( kickOutBoomBottomId ) )
				component.ActivateKickoutBoomBottomMode();

			if( inputService.GetButtonDown( kickOutBucketSaveId ) )
				component.SaveKickoutBucketPos();

			if( inputService.GetButtonDown( kickOutBucketTopId ) )
				component.ActivateKickoutBucketTopOrFloatingMode();

			if( inputService.GetButtonDown( kickOutBucketBottomId ) )
				component.ActivateKickoutBucketBottomMode();
		}
	}
}
