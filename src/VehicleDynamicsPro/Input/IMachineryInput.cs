/*
 * Empty marker interface that declares no members.
 */
namespace VehicleDynamics.Input
{
	public interface IMachineryInput
	{
	}
}
