/*
 * Lets a component receive the VehicleBase it depends on.
 */
using VehiclePhysics;

namespace VehicleDynamics {
	public interface IVehiclePhysicsReliant {
		void SetVehiclePhysics (VehicleBase vehiclebase);
	}
}
