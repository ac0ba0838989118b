using UnityEngine;

namespace VehicleDynamics{
	/// <summary>
	/// The excavator's arm (swing, boom, arm/stick and bucket) driven by the cockpit's levers: inputs from -1 to 1,
	/// positions of the parts from 0 to 1, locks and working modes.
	/// </summary>
	public interface IExcavator {
		/// <summary>
		/// False while the arm does not answer to its inputs (the backhoe loader's driver seated at the front).
		/// </summary>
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

		/// <summary>
		/// Blocks the inputs while any blocker keeps them blocked.
		/// </summary>
		void SetBlocked (object blocker, bool isBlocked);

		void SetAguilonMode (bool enabled);

		/// <summary>
		/// Rate (0-1) of the speed of all the arm's movements that the identity asks for (a breakdown slows the
		/// hydraulics down); the rates of all the identities multiply.
		/// </summary>
		void SetOverallSpeedRate (object identity, float rate);
	}
}
