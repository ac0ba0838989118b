/*
 * Base for these vehicle inputs: on init it takes the vehicle's VehicleBase and disables every
 * VPStandardInput beneath it, inactive ones included.
 */
using System.Linq;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
  public class VehicleDynamicsProBasicInput : BaseInput
  {
    private VehicleBase vehicleController;

    protected override void InternalInit(IVehicle vehicle)
    {
      this.vehicleController = ((Vehicle) vehicle).VehicleBase;
      this.vehicleController.GetComponentsInChildren<VPStandardInput>(true).ToList<VPStandardInput>().ForEach(input => input.enabled = false);
    }

    /// <summary>
    /// Enabled only once a vehicle controller has been found.
    /// </summary>
    protected override void DetermineEnabled() => this.enabled = ObjectUtil.IsNotNull((object) this.vehicleController);
  }
}
