/*
 * Dozer blade contract: normalized speed commands for lift, tilt and rotation are written in, and
 * the resulting values and activity flags are read out.
 */
namespace VehicleDynamics{
	public interface IDozerBlade {
		float NormalizedBladeLiftSpeedCmd { get; set; }
		float NormalizedBladeTiltSpeedCmd { get; set; }
		float NormalizedBladeRotationSpeedCmd { get; set; }

		float LiftValue { get; }
		float TiltValue { get; }
		float RotationValue { get; }
		float InclinationValue {get; }

		bool IsBladeLiftActive { get; }
		bool IsBladeTiltActive { get; }
		bool IsBladeRotationActive { get; }
		bool InputsBlocked{ get; set; }

		/// <summary>
		/// Dead load is exposed both as a current fraction and as an average.
		/// </summary>
		float DeadLoadFraction { get; } 
		float DeadLoadAverage { get; }
		void SelectBladeInclinationByButton(float value);    
	}
}
