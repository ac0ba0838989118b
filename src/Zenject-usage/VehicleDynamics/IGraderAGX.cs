/*
 * Motor grader contract. Normalized commands in [-1, 1] go in for moldboard tip, side shift,
 * circle rotation, articulation, wheel steering and lean, the lift cylinders and the drawbar
 * shift. Resulting values and activity flags are read out. An articulation auto-center flag and a
 * settable InputsBlocked sit beside the commands.
 */
using UnityEngine;

namespace VehicleDynamics
{
	public interface IGraderAGX
	{
		// ---------- COMMANDS FROM VEHICLECONTROL ----------
		float NormalizedMoldboardTipSpeedCmd { get; set; }      // [-1, 1]
		float NormalizedMoldboardSideShiftSpeedCmd { get; set; }// [-1, 1]
		float NormalizedCircleRotationSpeedCmd { get; set; }    // [-1, 1]
		float NormalizedArticulationCmd { get; set; }           // [-1, 1]
		/// <summary>
		/// Left and right wheel steering take separate commands, yet the outputs expose a single
		/// SteerValue.
		/// </summary>
		float NormalizedLeftWheelSteerCmd { get; set; }         // [-1, 1]
		float NormalizedRightWheelSteerCmd { get; set; }        // [-1, 1]
		float NormalizedFrontWheelsLeanCmd { get; set; }        // [-1, 1]
		/// <summary>
		/// Each lift cylinder has its own command and its own value below.
		/// </summary>
		float NormalizedLeftLiftCylinderCmd { get; set; }       // [-1, 1]
		float NormalizedRightLiftCylinderCmd { get; set; }      // [-1, 1]
		float NormalizedDrawbarShiftCmd { get; set; }           // [-1, 1]

		/// <summary>
		/// It carries the Normalized prefix but is a bool, not a value in [-1, 1].
		/// </summary>
		bool NormalizedArticulationAutoCenterCmd { get; set; }                                      // if ArticulationAutoCenter is active

		// ---------- EXTRA ----------
		bool InputsBlocked { get; set; }

		// ---------- FLAGS / OUTPUTS ----------
		bool IsMoldboardTipActive { get; }
		bool IsMoldboardSideShiftActive { get; }
		bool IsCircleRotationActive { get; }
		bool IsArticulationAutoCenterActive { get; }

		float MoldboardTipValue { get; }
		float MoldboardSideShiftValue { get; }
		float CircleRotationValue { get; }
		float ArticulationValue { get; }                                            // {-1 ; 1}
		float LeanValue { get; }                                            // {-1 ; 1}
		float SteerValue { get; }                                           // {-1 ; 1}
		float LeftLiftCylinderValue { get; }
		float RightLiftCylinderValue { get; }

		float DrawbarShiftValue { get; }

		float BucketAngle { get; }                                              // Bucket angle in degrees.

		/// <summary>
		/// Exposed separately from ArticulationValue.
		/// </summary>
		float ArticulationDirection { get; }
	}
}
