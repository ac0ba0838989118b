/*
 * Turns the grill dryer on or off and reports whether the grills are drying.
 */
namespace VehicleDynamics
{
	public interface IGrillDryControl {
		bool GrillsAreDrying();
		void SetDryer(bool dryerEnabled);    
	}
}
