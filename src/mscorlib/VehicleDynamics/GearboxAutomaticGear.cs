/*
 * Automatic selector positions; the trailing _Count equals the ten positions before it.
 */
namespace VehicleDynamics{
	public enum GearboxAutomaticGear
	{
		M,
		P,
		R,
		N,
		D,
		D1,
		D2,
		D3,
		D4,
		D5,
		_Count
	}
}
