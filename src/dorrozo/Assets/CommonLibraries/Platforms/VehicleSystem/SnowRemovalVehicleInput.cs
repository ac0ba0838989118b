/*
 * The basic vehicle input with a snow plow input module added.
 */
namespace VehicleDynamics.Input
{
  public class SnowRemovalVehicleInput : VehicleDynamicsProBasicInput
  {
    public SnowPlowInput snowPlowInput;
  }
}
