/*
 * Anchor reconfigures the given CargoManager with the stored settings; Release empties its cargo
 * at once.
 */
using UnityEngine;

namespace VehicleDynamics
{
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
