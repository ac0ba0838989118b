using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A place of a machine where its cargo can be held (the front bucket or the back bucket of a backhoe loader), with
    /// the cargo settings that the cargo takes there. Anchoring the cargo manager here gives its cargo these settings;
    /// releasing it drops the load held here.
    /// </summary>
    public class CargoAnchorSwitcher : MonoBehaviour
    {
        public Cargo.Settings settings;

        public void Anchor(CargoManager cargoManager)
        {
            cargoManager.Reconfigure(settings);
        }

        public void Release(CargoManager cargoManager)
        {
            cargoManager.EmptySuddenly();
        }
    }
}
