namespace VehicleDynamics.Input
{
	/// <summary>The input rig of a machine, which the machine registers as an interior component so that its modules can be reached (MachineryInputWriter).</summary>
	public interface IMachineryInput
	{
	}
}
