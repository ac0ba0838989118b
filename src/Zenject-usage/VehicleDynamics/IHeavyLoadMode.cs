/*
 * Heavy load mode, with a read-only active flag and a setter.
 */
namespace VehicleDynamics{
	public interface IHeavyLoadMode
	{
		bool IsActive { get; }
		void SetActive(bool _enable);
	}
}
