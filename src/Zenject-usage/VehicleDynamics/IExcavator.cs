/*
 * Declares the excavator's control surface. For swing, boom, arm and bucket it has inputs,
 * positions and working checks. It also has blocking and a speed rate, each keyed by a caller
 * object.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IExcavator {
		bool Enabled { get; set; }

		bool AguilonMode { get; }
		bool InputsBlocked { get; }
		bool BucketLocked { get; set; }
		bool SwingBlocked { get; set; }
		bool IsoSaeMode { get; set; }

		Quaternion SwingLocalRotation { get; }
		float SwingPosition { get; }
		float BoomPosition { get; }
		float ArmPosition { get; }
		float BucketPosition { get; }

		bool IsSwingWorking ();
		bool IsBoomWorking ();
		bool IsArmWorking ();
		bool IsBucketWorking ();

		float GetBoomInput ();
		float GetBucketInput ();

		void SetSwingInput (float input);
		void SetBoomInput (float input);
		void SetArmInput (float input);
		void SetBucketInput (float input);

		void SetBlocked (object blocker, bool isBlocked);

		void SetAguilonMode (bool enabled);

		void SetOverallSpeedRate (object identity, float rate);
	}
}
