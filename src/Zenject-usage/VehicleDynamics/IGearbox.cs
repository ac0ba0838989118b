using System;
using UnityEngine;

namespace VehicleDynamics {
	/// <summary>
	/// Gearbox serving for gear shifting.
	/// </summary>
	public interface IGearbox
	{
		bool IsManual ();
		bool IsAutomatic ();
		int Gear();
		bool IsShifting();

		GearboxType Type();
		/// <summary>
		/// Returns a GearboxAutomaticGear (M, P, R, N, D, D1 to D5), while SetAutomaticMode here
		/// takes an int.
		/// </summary>
		GearboxAutomaticGear GetAutomaticMode();

		bool IsBlocked { get; }

		/// <summary>
		/// Forward and reverse counts are kept separately.
		/// </summary>
		int ForwardGearCount { get;}
		int ReverseGearCount { get;}

		int PreselectedGear { get; }

		float XEGear { get; }

		/// <summary>
		/// Sets manual gear directly.
		/// </summary>
		/// <param name="gear">easy integer.</param>
		bool SetManualGear(int gear);

		/// <summary>
		/// Shifts manually relatively up or down.
		/// </summary>
		/// <param name="shift">1 or -1.</param>
		void ShiftManualGear(int shift);

		/// <summary>
		/// Starts automatic gearbox by default, sets by own.
		/// </summary>
		/// <param name="mode">Always use 0.</param>
		void SetAutomaticMode(int mode);

		/// <summary>
		/// Shifts automatic in modes.
		/// </summary>
		/// <param name="shift">1 or -1.</param>
		void ShiftAutomaticMode(int shift);

		/// <summary>
		/// Shifts gear, suitable for manual steering method.
		/// </summary>
		/// <param name="shift">1 or -1.</param>
		void ShiftSecuencialGear(int shift);

		/// <summary>
		/// Set H/B mode.
		/// </summary>
		/// <param name="mode">1 or 0.</param>
		void SetHandBrakeParking(int mode);

		/// <summary>
		/// Blocking is written here and read back through IsBlocked.
		/// </summary>
		void SetBlocked(bool isBlocked);

		bool IsTemporalMode { get; }

		bool AutomaticGearUpRequiresThrottle { get; set; }

		void SetAutoManualButton ();

		float AVGGear { get; }
		float RGearTimePerc { get; }
	}
}
