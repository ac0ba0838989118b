/*
 * Stores a brake input and an effectiveness, both clamped to 0–1. The reported brake is their
 * product: 0.8 × 0.5 gives 0.4.
 */
using UnityEngine;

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
