/*
 * Core vehicle contract covering readiness, theoretical braking distance and top speed. It gives
 * access to the physics base, transform, rigid body, size query and wheels, supports interior
 * component lookup, and has start and finish spawn callbacks.
 */
using VehiclePhysics;

namespace VehicleDynamics {
	public interface IVehicle : IVehiclePhysicsReliant {

        bool IsReady();
        float TheoricalBrakingDistanceInMeters();
        float MaxSpeedInKilometersPerHour();
		VehicleBase VehicleBase { get; }
		IVehicleTransform VehicleTransform { get; }
		IVehicleRigidbody VehicleRigidbody { get; }
        IVehicleSizeQuery VehicleSizeQuery { get; }
		IWheels Wheels { get; }

		T GetInteriorComponent<T>() where T : class;
		bool HasInteriorComponent<T>() where T : class;
		bool TryGetInteriorComponent<T>(out T component) where T : class;

        void OnStartSpawn();
        void OnFinishSpawn();
    }
}
