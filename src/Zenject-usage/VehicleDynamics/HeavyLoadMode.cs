/*
 * Holds one on/off flag for heavy load mode, which SetActive sets directly.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class HeavyLoadMode : BaseVehicleComponent, IHeavyLoadMode
    {
        public bool IsActive { get; private set; }

        public void SetActive(bool _enable)
        {
            IsActive = _enable;
        }
    }
}
