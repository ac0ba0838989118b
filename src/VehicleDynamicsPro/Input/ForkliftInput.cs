/*
 * Basic vehicle input with an added fork module.
 */
namespace VehicleDynamics.Input
{
	public class ForkliftInput : VehicleDynamicsProBasicInput
    {
		public ForkInput forkInput;
    }
}
