/*
 * A component wrapper that exposes a VehiclePhysics.Engine as an IEngine. InjectDependencies
 * resolves the VehicleBase from the container's Vehicle and passes it to SetVehiclePhysics, which
 * fetches the internal engine that every other member relies on. Readings come from channel 1 of
 * the vehicle data bus through Utils.ODBII2Float. Fuel control writes allowedFuelRatio, and Update
 * reapplies the stall permission on each call.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class EngineVPPComponent : BaseVehicleComponent, IEngine, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        private VehicleBase _vehicleBase;
        private VehiclePhysics.Engine _engine;

        private bool fuelRatioBlocked;
        private float requestedFuelRatio;

        public bool CanStall { get; set; }

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            SetVehiclePhysics(_vehicleBase);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicleBase = vehiclebase;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            _engine = (VehiclePhysics.Engine)_vehicleBase.GetInternalObject(typeof(VehiclePhysics.Engine));
        }

        public void BlockFuelFlow(bool isBlocked)
        {
            // The current ratio is saved only on the transition into a block. If 0.6 is allowed
            // when the block starts, further blocks keep 0.6, and unblocking writes 0.6 back.
            if (!fuelRatioBlocked) requestedFuelRatio = _engine.allowedFuelRatio;
            fuelRatioBlocked = isBlocked;
            SetFuelRatio(requestedFuelRatio, isBlocked);
        }

        public float GetEngineFuelRate()
        {
            return Utils.ODBII2Float(_vehicleBase.data.Get(1, 9));
        }

        public void SetFuelRatio(float ratio)
        {
            // The request is remembered even while blocked, so the latest request wins once the
            // block is lifted.
            requestedFuelRatio = ratio;
            SetFuelRatio(ratio, fuelRatioBlocked);
        }

        private void SetFuelRatio(float ratio, bool isBlocked)
        {
            // Outside a block the ratio is clamped to 0..1, so 1.3 becomes 1.
            var fuelRatio = isBlocked ? 0f : Mathf.Clamp01(ratio);
            _engine.allowedFuelRatio = fuelRatio;
        }

        public float Rpm()
        {
            return Utils.ODBII2Float(GetData(1, 1));
        }

        public float IdleRpm => _engine.settings.idleRpm;
        /// <summary>
        /// The minimum rpm is the idle rpm times stallBias.
        /// </summary>
        public float MinRpm => _engine.settings.idleRpm * _engine.settings.stallBias;
        public float MaxRpm => _engine.settings.maxRpm;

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
            return Utils.IsEngineStalled(_vehicleBase);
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
            var fuelRatioOK = _engine.allowedFuelRatio > 0;
            var isWorking = IsWorking();
            // Stalling is allowed whenever CanStall is set, fuel is cut, or the engine is not
            // working. It is disabled only for a fuelled, running engine with CanStall false.
            var enableStall = CanStall || !fuelRatioOK || !isWorking;
            _engine.settings.canStall = enableStall;
        }

        protected int GetData(int idChannel, int idValue)
        {
            return _vehicleBase.data.Get(idChannel, idValue);
        }
    }
}
