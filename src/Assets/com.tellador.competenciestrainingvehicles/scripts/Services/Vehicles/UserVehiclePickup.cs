/*
 * Holds a vehicle's automatic gearbox in neutral while its transmission is marked broken. It does
 * this by subscribing a handler to the VehicleBase's pre-update event that sets the automatic gear
 * input to N each time the event fires. The VehicleBase is found on the first state change, and
 * the handler is removed again on repair or on destroy.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    public class UserVehiclePickup : MonoBehaviour
    {
        public bool activeChains;

        private VehicleBase vehicleBase;
        private bool brokenTransmission;

        public void SetBrokenTransmission(bool broken)
        {
            // A repeat call with the same state returns here, so the handler is never subscribed
            // twice.
            if (broken == brokenTransmission)
                return;
            brokenTransmission = broken;

            if (vehicleBase == null)
            {
                var vehicle = GetComponent<Vehicle>();
                // Prefers the Vehicle's own VehicleBase, then the first one among the children,
                // inactive included. If none is found, the new state is still stored and nothing
                // is subscribed.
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
