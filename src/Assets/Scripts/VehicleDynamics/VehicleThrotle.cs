/*
 * Holds a throttle ratio clamped to 0..1 and writes it into the vehicle's input channel, scaled by
 * 10000, on every set. Any object can block the throttle. While one or more blockers are held,
 * every set stores and writes zero.
 */
using System.Collections.Generic;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class VehicleThrotle : IVehicleThrotle, IVehiclePhysicsReliant
    {
        private readonly HashSet<object> blockers = new HashSet<object>();
        private VehicleBase vehicle;
        private float normalizedThrotle;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
        }

        public float NormalizedThrotle
        {
            get { return normalizedThrotle; }
            set { SetThrotleInput(value); }
        }

        public bool IsBlocked => blockers.Count > 0;

        public void SetThrotleInput(float ratio)
        {
            // For example, 1.4 becomes 1 and -0.2 becomes 0; while blocked, any input becomes 0.
            normalizedThrotle = IsBlocked ? 0f : UnityEngine.Mathf.Clamp01(ratio);
            // Without a vehicle, only the stored ratio changes.
            vehicle?.data.Set(Channel.Input, InputData.Throttle, Utils.Float2ODBII(normalizedThrotle, 10000f));
        }

        public void Block(object obj)
        {
            blockers.Add(obj);
            SetThrotleInput(0f);
        }

        public void Unblock(object obj)
        {
            // Unblocking does not restore an earlier ratio; the next set does.
            blockers.Remove(obj);
        }

        public void ForceUnblock()
        {
            blockers.Clear();
        }

        public int GetThrotle()
        {
            return vehicle != null ? vehicle.data.Get(Channel.Input, InputData.Throttle) : 0;
        }
    }
}
