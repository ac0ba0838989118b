using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The part of a pickup (a 4x4 with a transfer box) that its dynamics, breakdowns and infractions look for: whether
    /// it runs with snow chains on, and its transmission, which a breakdown can break: while broken no gear engages,
    /// the gearbox of the physics vehicle stays in neutral whatever the driver selects.
    /// </summary>
    public class UserVehiclePickup : MonoBehaviour
    {
        public bool activeChains;

        private VehicleBase vehicleBase;
        private bool brokenTransmission;

        public void SetBrokenTransmission(bool broken)
        {
            if (broken == brokenTransmission)
                return;
            brokenTransmission = broken;

            if (vehicleBase == null)
            {
                var vehicle = GetComponent<Vehicle>();
                vehicleBase = vehicle != null && vehicle.VehicleBase != null ? vehicle.VehicleBase : GetComponentInChildren<VehicleBase>(true);
            }
            if (vehicleBase == null)
                return;

            if (broken)
                vehicleBase.onBeforeUpdateBlocks += HoldNeutral;
            else
                vehicleBase.onBeforeUpdateBlocks -= HoldNeutral;
        }

        private void HoldNeutral()
        {
            vehicleBase.data.Set(Channel.Input, InputData.AutomaticGear, (int)Gearbox.AutomaticGear.N);
        }

        private void OnDestroy()
        {
            if (vehicleBase != null)
                vehicleBase.onBeforeUpdateBlocks -= HoldNeutral;
        }
    }
}
