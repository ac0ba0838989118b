/*
 * Selects a priority mode together with swing, boom and arm values, and reads the mode back.
 */
namespace VehicleDynamics{
	public interface IExcavatorPriorityModes {
		void SetPriorityMode(ExcavatorPriorityModes.Mode mode, float swing, float boom, float arm);
		ExcavatorPriorityModes.Mode PriorityMode { get; }    
	}
}
