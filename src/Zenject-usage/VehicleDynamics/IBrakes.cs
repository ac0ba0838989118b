/*
 * Settable normalized brake torque and effectiveness; Block and Unblock take an object, and
 * ForceUnblock takes none.
 */
namespace VehicleDynamics{
	public interface IBrakes {
		float NormalizedBrakeTorque { get; set; }
		float Effectiveness { get; set; }
		bool IsBlocked { get; }
		void Block (object obj);
		void Unblock (object obj);
		void ForceUnblock ();
	}
}
