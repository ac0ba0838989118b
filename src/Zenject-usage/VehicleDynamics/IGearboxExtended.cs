/*
 * Adds a SetAutomaticMode overload that takes GearboxAutomaticGear, unlike the int mode in
 * IGearbox.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IGearboxExtended : IGearbox
	{
		void SetAutomaticMode (GearboxAutomaticGear _mode);
	}
}
