/*
 * A component that holds fixed limits for speed and acceleration infractions, plus tunable factors
 * for self-alignment torque and motion system acceleration.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace VehicleDynamics {


	public interface IStaticInfo : IComponent {

        Vector3 MaxAccelerationInfractionThreshold { get; }
		float MaxSpeed { get; }
        int MaxSpeedInfractionLimit { get; }

		float SelfAlignmentTorqueFactor { get; set; }

        [HutongGames.PlayMaker.Tooltip("Factor to multiply the accelerations sent to the motion system")]
        float AccelerationMSFactor { get; set; }
    }
}
