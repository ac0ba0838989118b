/*
 * Each frame it copies the dump buttons into the dumper's fixed, floating, going-down and going-up
 * flags. It then sends one signed dump speed.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	
	[Serializable]
	public class RigidFrameHaulerInput : VehicleComponentInput<IDumper>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int dumpUpId = 507;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int dumpDownId = 508;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int fixDumpPosId = 509;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int floatingDumpId = 497;
		public float dumpUpSpeed = 1;
		public float dumpDownSpeed = 1;


		public override void Update()
		{
			var dumpUpInput = inputService.GetButton( dumpUpId );
			var dumpDownInput = inputService.GetButton( dumpDownId );
			var floatingDumpInput = inputService.GetButton( floatingDumpId );
			
			component.FixedDump = inputService.GetButton( fixDumpPosId );
			component.FloatingDump = floatingDumpInput;
			component.IsDumpGoingDown = dumpDownInput;
			component.IsDumpGoingUp = dumpUpInput;

			// Up takes priority. With both up and down held, the speed is +dumpUpSpeed. Down or
			// floating alone gives -dumpDownSpeed, which is -1 by default, and no button gives 0.
			if( dumpUpInput )
				component.SetDumpInput( dumpUpSpeed );

			else if( dumpDownInput || floatingDumpInput )
				component.SetDumpInput( -dumpDownSpeed );

			else 
				component.SetDumpInput( 0 );
		}
	}
}
