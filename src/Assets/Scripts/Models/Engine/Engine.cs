/*
 * Adapts a VehiclePhysics.Engine to the IEngine interface. Rpm, torque, load, power and fuel rate
 * are read from channel 1 of the vehicle data bus and converted with Utils.ODBII2Float, while fuel
 * ratio and stall permission are written to the internal engine. SetVehiclePhysics must run first,
 * because it stores the vehicle and fetches the internal engine that the other members use. Fuel
 * blocking keeps the last requested ratio so it can be restored, and Update recomputes on each
 * call whether stalling is allowed.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Engine : IEngine, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        private VehicleBase vehicle;
        private VehiclePhysics.Engine engine;
        private bool fuelRatioBlocked;
        private float requestedFuelRatio;

        public bool CanStall { get; set; }

        public void BlockFuelFlow(bool isBlocked)
        {
            // The current ratio is remembered only when not already blocked. With a ratio of 0.7,
            // a block writes 0, and a later unblock restores 0.7 rather than the 0 written while
            // blocked.
            if (!fuelRatioBlocked) requestedFuelRatio = engine.allowedFuelRatio;
            fuelRatioBlocked = isBlocked;
            SetFuelRatio(requestedFuelRatio, isBlocked);
        }

        public float GetEngineFuelRate()
        {
            return Utils.ODBII2Float(vehicle.data.Get(1, 9));
        }

        public void SetFuelRatio(float ratio)
        {
            // The request is stored even while blocked, so it takes effect once the block is
            // lifted.
            requestedFuelRatio = ratio;
            SetFuelRatio(ratio, fuelRatioBlocked);
        }

        private void SetFuelRatio(float ratio, bool isBlocked)
        {
            var fuelRatio = isBlocked ? 0f : Mathf.Clamp01(ratio);
            engine.allowedFuelRatio = fuelRatio;
        }

        public float Rpm()
        {
            return Utils.ODBII2Float(GetData(1, 1));
        }

        public float IdleRpm => engine.settings.idleRpm;
        /// <summary>
        /// The stall threshold is the idle rpm scaled by stallBias.
        /// </summary>
        public float MinRpm => engine.settings.idleRpm * engine.settings.stallBias;
        public float MaxRpm => engine.settings.maxRpm;

        public float Torque()
        {
            return Utils.ODBII2Float(GetData(1, 7));
        }

        public float EngineLoad()
        {
            return Utils.ODBII2Float(GetData(1, 6));
        }

        public float Power()
        {
            return Utils.ODBII2Float(GetData(1, 8));
        }

        public bool IsStalled()
        {
            return Utils.IsEngineStalled(vehicle);
        }

        public bool IsWorking()
        {
            return GetData(1, 3) > 0;
        }

        public void Update()
        {
            CheckStallCondition();
        }

        private void CheckStallCondition()
        {
            var fuelRatioOK = engine.allowedFuelRatio > 0;
            var isWorking = IsWorking();
            // Stalling is suppressed only when CanStall is false, fuel is allowed and the engine
            // reports working. Any other combination enables it.
            var enableStall = CanStall || !fuelRatioOK || !isWorking;
            engine.settings.canStall = enableStall;
        }

        protected int GetData(int idChannel, int idValue)
        {
            return vehicle.data.Get(idChannel, idValue);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            engine = (VehiclePhysics.Engine)vehicle.GetInternalObject(typeof(VehiclePhysics.Engine));
        }
    }
}
