using UnityEngine;

/// <summary>
/// The brakes of the XE loaders and the AGX machines: the brake pedal (0 to 1) and the parking brake that the input
/// sets, read by the machine's drivetrain. The pedal brakes as much as the brakes' effectiveness (1 when sound, less
/// when a breakdown weakens them) lets it.
/// </summary>
public class XEBrakes : VehicleDynamics.ComponentBasedModel.BaseVehicleComponent, VehicleDynamics.IXEBrakes
{
	private float _brake;
	private float _effectiveness = 1f;

	public float NormalizedBrake
	{
		get { return _brake * _effectiveness; }
		set { _brake = Mathf.Clamp01(value); }
	}

	public bool ParkingBrake { get; set; }

	public float Effectiveness
	{
		get { return _effectiveness; }
		set { _effectiveness = Mathf.Clamp01(value); }
	}
}
