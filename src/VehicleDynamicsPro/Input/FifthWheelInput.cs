/*
 * A press of the fifth-wheel button flips the coupling state, once per press, from coupled to
 * uncoupled or back.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class FifthWheelInput : VehicleComponentInput<IFifthWheel>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int fifthWheelId = RewiredActions.Trailer_FifthWheel;

		public override void Update()
		{
			if( IsReady() && inputService.GetButtonDown( fifthWheelId ) )
				component.SetState( !component.IsCoupled );
		}
	}
}
