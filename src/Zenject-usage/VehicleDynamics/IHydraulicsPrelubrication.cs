/*
 * Exposes one read-only flag telling whether prelubrication is running.
 */
namespace VehicleDynamics
{
	public interface IHydraulicsPrelubrication {
		bool IsPrelubricating { get; }  
	}
}
