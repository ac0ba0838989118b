/*
 * Writes inspector-set aerial controls into the vehicle's input channel every frame, in the slots
 * that AerialControl reads. Floats are scaled by 10000 and truncated to int, so 0.33333 becomes
 * 3333 and reads back as 0.3333. Switches are stored as 1 or 0. The offset here must equal
 * AerialControl's InputOffset, or the two would address different slots.
 */
using System;
using UnityEngine;



namespace VehiclePhysics.Specialized
{
public class AerialControlInput : MonoBehaviour
{
	// Aerial inputs are stored after the standard input entries
	private const int InputOffset = 10;

	[Range(-1.0f, 1.0f)]
	public float aerialSwingInput = 0.0f;

	[Range(-1.0f, 1.0f)]
	public float aerialElevationInput = 0.0f;

	[Range(-1.0f, 1.0f)]
	public float aerialLadderInput = 0.0f;

	public bool aerialBasketDeploy = false;

	public bool aerialBasketAutoLevel = true;

	[Space(5)]
	public bool stabilizerFLInput = true;
	public bool stabilizerFRInput = true;
	public bool stabilizerRLInput = true;
	public bool stabilizerRRInput = true;

	[Range(-1.0f, 1.0f)]
	public float stabilizerExtensionInput = 0.0f;

	[Range(-1.0f, 1.0f)]
	public float stabilizerPistonInput = 0.0f;

	// cached variables

	private VehicleBase m_vehicle = null;

	void OnEnable()
	{
		// Looks up the vehicle on the same GameObject, and Update uses it without a null check.
		m_vehicle = GetComponent<VehicleBase>();
	}


	void Update()
	{
		int[] input = m_vehicle.data.Get(Channel.Input);

		input[InputOffset + AerialControl.AerialInput.Swing] = (int)(aerialSwingInput * 10000.0f);
		input[InputOffset + AerialControl.AerialInput.Elevation] = (int)(aerialElevationInput * 10000.0f);
		input[InputOffset + AerialControl.AerialInput.Ladder] = (int)(aerialLadderInput * 10000.0f);
		input[InputOffset + AerialControl.AerialInput.Basket] = aerialBasketDeploy ? 1 : 0;
		input[InputOffset + AerialControl.AerialInput.BasketAutoLevel] = aerialBasketAutoLevel ? 1 : 0;

		input[InputOffset + AerialControl.AerialInput.StabilizerFL] = stabilizerFLInput ? 1 : 0;
		input[InputOffset + AerialControl.AerialInput.StabilizerFR] = stabilizerFRInput ? 1 : 0;
		input[InputOffset + AerialControl.AerialInput.StabilizerRL] = stabilizerRLInput ? 1 : 0;
		input[InputOffset + AerialControl.AerialInput.StabilizerRR] = stabilizerRRInput ? 1 : 0;
		input[InputOffset + AerialControl.AerialInput.StabilizerExtension] = (int)(stabilizerExtensionInput * 10000.0f);
		input[InputOffset + AerialControl.AerialInput.StabilizerPiston] = (int)(stabilizerPistonInput * 10000.0f);
	}
}

}
