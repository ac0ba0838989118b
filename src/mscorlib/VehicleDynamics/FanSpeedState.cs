/*
 * Fan speeds zero and one take the values 0 and 1, while two and three are fixed at 10 and 11.
 */
namespace VehicleDynamics{
	public enum FanSpeedState 
	{
		zero, one, two=10, three=11
	}	
}
