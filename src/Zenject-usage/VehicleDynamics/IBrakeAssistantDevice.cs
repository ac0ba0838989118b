using System;
using UnityEngine;

namespace VehicleDynamics{
	/// <summary>
	/// Status and mode are exposed twice: as CurrentState and CurrentMode for polling, and through
	/// OnBrakeAssitantStatus and OnBrakeAssitantMode for subscribers.
	/// </summary>
	public interface IBrakeAssistantDevice
	{
		/// <summary>
		/// This Action will sent brake assistant's status
		/// </summary>
		event Action<BrakeAssistantDevice.Status> OnBrakeAssitantStatus;
		/// <summary>
		/// This Action will sent brake assistant's Mode
		/// </summary>
		event Action<BrakeAssistantDevice.Mode> OnBrakeAssitantMode;

		/// <summary>
		/// Brake assistant device status. Must never be <c>None</c>.
		/// </summary>
		BrakeAssistantDevice.Status CurrentState { get; }

		/// <summary>
		/// Brake assistant device mode. Must never be <c>None</c>.
		/// </summary>
		BrakeAssistantDevice.Mode CurrentMode { get; }

		/// <summary>
		/// If False, BrakeAssistant shouldn't work
		/// </summary>
		bool IsBrakeAssistantDeviceEnabled { get; }
		/// <summary>
		/// initialization settings
		/// </summary>
		/// <param name="parsedSettingsBrakeAssistant"> if True, brake assistant is enabled</param>
		void Init (bool parsedSettingsBrakeAssistant);
		
	}
}
