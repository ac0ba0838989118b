/*
 * A single read-write flag for the dead-man state, named IsDead.
 */
namespace VehicleDynamics{
	public interface IDeadMan {
		bool IsDead { get; set; }
	}
}
