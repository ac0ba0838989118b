using System;

namespace VehicleDynamics{
	/// <summary>
	/// The FSM that exposes the ignition controller API.
	/// </summary>
	public interface IIgnitionController
	{
		/// <summary>
		/// Status and KeyStatus share the IgnitionState type. Only the key state has a setter, and
		/// this event carries an IgnitionState.
		/// </summary>
		event Action<IgnitionState> OnStatusChanged;

		/// <summary>
		/// The ignition state.
		/// </summary>
		IgnitionState Status { get; }

		/// <summary>
		/// The ignition key state.
		/// </summary>
		IgnitionState KeyStatus { get; }

		/// <summary>
		/// Sets the ignition status.
		/// </summary>
		/// <param name="newStatus">The new ignition status.</param>
		void SetKeyStatus(IgnitionState newStatus);

		bool IsBlocked { get; }

		void SetBlocked(bool isBlocked);
	}
}
