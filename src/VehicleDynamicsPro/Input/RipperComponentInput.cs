/*
 * Each frame it reads the block button. While the button is held, both ripper speed commands are
 * zeroed. Otherwise the lift and tilt axes are copied straight into the normalized commands.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;

	
	public class RipperComponentInput : VehicleComponentInput<IRipperAGX>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int RipperLiftId = 292;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int RipperTiltId = 293;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int inputsBlockedId = 539;

		public override void Update()
		{
			component.InputsBlocked = inputService.GetButton( inputsBlockedId );

			// The branch reads back the property just written, so it follows the component's own
			// value.
			if( component.InputsBlocked )
			{
				ResetInputs();
			}
			else
			{
				ProcessInputs();
			}
		}

		private void ResetInputs()
		{
			component.NormalizedRipperLiftSpeedCmd = 0;
			component.NormalizedRipperTiltSpeedCmd = 0;
		}

		private void ProcessInputs()
		{
			component.NormalizedRipperLiftSpeedCmd = inputService.GetAxis( RipperLiftId );
			component.NormalizedRipperTiltSpeedCmd = inputService.GetAxis( RipperTiltId );
		}
	}
}
