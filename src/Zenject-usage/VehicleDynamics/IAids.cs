/*
 * Declares the driver-aid contract, grouped per aid: ABS, differential lock, ESP and ASR.
 * Read-only flags report each aid's state, and setters or toggles change it. ApplyParsedSettings
 * takes its values from VehicleFactory.ParsedSettings.
 */
namespace VehicleDynamics{
	/// <summary>
	/// ABS, ESP, ASR and DifferentialLock-related user input methods.
	/// </summary>
	public interface IAids {
		bool IsAbsActive { get; }
		bool IsAbsEnabled { get; }
		bool IsAbsEngaged { get; }
		bool AbsInput { get; }
		bool IsDifferentialLockActive { get; }
		bool IsEspActive { get; }
		bool IsEspEnabled { get; }
		bool IsEspEngaged { get; }
		bool IsAsrActive { get; }
		bool IsAsrEnabled { get; }
		bool IsAsrEngaged { get; }

		/// <summary>
		/// ABS alone has a separate input flag and a blocked setter, besides its active and enabled
		/// setters.
		/// </summary>
		void SetAbsInput(bool input);
		void SetAbsActive(bool active);
		void SetAbsEnabled(bool enable);
		void SetBlockedAbs(bool isBlocked);
		bool ToggleAbs();

		void SetDifferentialLockActive(bool active);
		bool ToggleDifferentialLock();

		void SetEspActive(bool active);
		void SetEspEnabled(bool enabled);
		bool ToggleEsp();
		
		void SetAsrActive(bool active);
		void SetAsrEnabled(bool enabled);
		bool ToggleAsr();
		
		void ApplyParsedSettings(VehicleFactory.ParsedSettings parsedSettings);
	}
}
