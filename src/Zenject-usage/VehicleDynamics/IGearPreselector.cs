/*
 * Preselects a gear by a relative delta or selects neutral, resets the preselection, and can be
 * blocked or disabled.
 */
namespace VehicleDynamics
{
	public interface IGearPreselector {
		int PreselectedGear { get; }
		bool HasPreselectedGear { get; }
		
		void PreselectNeutral();
		void ResetPreseletedGear();
		void PreselectGear(int delta);
		void SetBlocked(bool isBlocked);
		void SetPreselectedGearEnabled(bool isEnabled);
	}
}
