/*
 * The gearbox kind, either Manual (0) or Automatic (1).
 */
namespace VehicleDynamics{
	public enum GearboxType {
		Manual,Automatic
	}	
}
