/*
 * Once ready, it passes the raw left and right track axes unchanged to the AGX tracks component
 * each frame. Unlike the stepped track modules, it applies no threshold here.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	
	[Serializable]
	public class TracksComponentInput : VehicleComponentInput<ITracksAGX>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftTrackInputId = 255;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightTrackInputId = 256;

		public override void Update()
		{
			if( !isReady )
				return;

			var leftTrack = inputService.GetAxis( leftTrackInputId );
			var rightTrack = inputService.GetAxis( rightTrackInputId );
			component.SetTracksDirectionAndClutch(leftTrack, rightTrack);
		}
	}
}
