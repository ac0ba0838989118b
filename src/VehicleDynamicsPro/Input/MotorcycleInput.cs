/*
 * Derives directly from BaseInput and declares handlebar, throttle, clutch, ignition, gear, brake,
 * kickstand and fall-off modules.
 */
namespace VehicleDynamics.Input
{
	public class MotorcycleInput : BaseInput
	{
		public MotorcycleHandlebarInput steeringWheel;
		public ThresholdAxisInput throttle;
		public ThresholdAxisInput clutch;
		public MotorcycleIgnitionInput ignition;
		public SimpleGearInput geabox;
		public MotorcycleBrakesInput brakes;
		public kickstandInput kickstand;
		public FallOffInput fallOff;

	}
}
