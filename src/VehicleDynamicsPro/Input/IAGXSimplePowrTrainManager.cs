namespace VehicleDynamics.Input
{
	/// <summary>The simple power train of an AGX machine (PowerTrainAGX) as the ramp detectors read it: the revolutions
	/// of its driven axles, positive while the machine is driven forwards.</summary>
	public interface IAGXSimplePowrTrainManager
	{
		float outputRpm { get; }
	}
}
