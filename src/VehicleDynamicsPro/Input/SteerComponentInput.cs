/*
 * Once ready, it copies the steering axis to the component each frame, negated when ReverseSignal
 * is set, so 0.4 becomes -0.4.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;

	using System;

	
	[Serializable]
	public class SteerComponentInput : VehicleComponentInput<ISteer>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int WheelAxis = 28;

		public bool ReverseSignal;


		public override void Update()
		{
			if( !isReady )
				return;
			var input = inputService.GetAxis( WheelAxis );
			component.NormalizedSteer = ReverseSignal ? -input : input;
		}
	}
}
