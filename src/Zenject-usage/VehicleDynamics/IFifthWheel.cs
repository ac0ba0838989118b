/*
 * Couples or uncouples the fifth wheel and reports the coupled state.
 */
namespace VehicleDynamics{
	public interface IFifthWheel : IComponent
	{
		 bool IsCoupled { get; }

		void SetState(bool isCoupled);
	}
}
