/*
 * Each frame it sends the boom and bucket axes to the wheel loader and enables the bucket except
 * while the blocking button is held. Init keeps the Vehicle's VehicleBase so that SetValue can
 * write input values into its data.
 */
namespace VehicleDynamics.Input
{
	using System;

	using Rewired;
	using TellaDor.Services;
	using UnityEngine;
	using VehiclePhysics;

	
	[Serializable]
	public class WheelLoaderInput : VehicleComponentInput<IWheelLoader>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int boomId = 252;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bucketId = 253;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int brakeId = 0;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int BlockingBucketId = 279;

		VehicleBase vehicleBase;
		public override void Init( IVehicle v, IInputService inputService )
		{
			// This line runs before base.Init, so vehicleBase is already set when base
			// initialisation runs. The explicit cast throws if v is not a Vehicle.
			vehicleBase = ( (Vehicle)v ).VehicleBase;
			base.Init( v, inputService );
		}

		protected override void SetValue( int idValue, int value )
		{
			// Overrides the base hook so that values are written into the vehicle data on the
			// input channel under idValue.
			vehicleBase.data.Set( Channel.Input, idValue, value );
		}

		public override void Update()
		{
			var boomInput = inputService.GetAxis( boomId );
			var bucketInput = inputService.GetAxis( bucketId );

			component.BucketEnabled = !inputService.GetButton( BlockingBucketId );
			component.SetBoomInput( boomInput );
			component.SetBucketInput( bucketInput );

		}
	}
}
