/*
 * Inspector data for VR calibration: a file-name suffix and the calibrable objects it covers.
 */
using UnityEngine;

public class VRCalibrationSettings : MonoBehaviour
{
	[Tooltip("The name of the Calibration File will be 'calibration_' followed by the name you add")]
	public string nameAdditionToFile;

	public CalibrableObject[] calibrableObjects;

}
