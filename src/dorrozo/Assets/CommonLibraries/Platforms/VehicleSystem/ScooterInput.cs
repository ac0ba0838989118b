/*
 * Holds the input modules a scooter uses: handlebar steering, thresholded throttle and clutch,
 * ignition, gears, brakes, kickstand and fall-off.
 */
namespace VehicleDynamics.Input
{
  public class ScooterInput : BaseInput
  {
    public MotorcycleHandlebarInput steeringWheel;
    public ThresholdAxisInput throttle;
    public ThresholdAxisInput clutch;
    public IgnitionMotorbikeInput ignition;
    public SimpleGearInput geabox;
    public MotorcycleBrakesInput brakes;
    public kickstandInput kickstand;
    public FallOffInput fallOff;
  }
}
