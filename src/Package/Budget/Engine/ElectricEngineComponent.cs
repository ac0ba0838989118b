/*
 * Presents a VehiclePhysics ElectricMotor through the IEngine interface, reading rpm, torque,
 * load, power, fuel rate and working state from channel 1 of the vehicle's data bus.
 * InjectDependencies must run first. It takes the VehicleBase from the container's Vehicle and
 * then fetches the motor that MaxRpm reads. Fuel flow calls are accepted and ignored.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class ElectricEngineComponent : BaseVehicleComponent, IEngine, IInternalObjectReliant
    {
        private VehicleBase _vehicleBase;
        private ElectricMotor electricMotor;

        public float Rpm()
        {
            return Utils.ODBII2Float(GetData(1, 1));
        }

        /// <summary>
        /// Neither property has an initializer or a setter, so both read as 0.
        /// </summary>
        public float IdleRpm { get; }
        public float MinRpm { get; }
        public float MaxRpm => electricMotor.settings.maxRpm;

        public float Torque()
        {
            return Utils.ODBII2Float(GetData(1, 7));
        }

        public float EngineLoad()
        {
            return Utils.ODBII2Float(GetData(1, 6));
        }

        /// <summary>
        /// The value is stored only; nothing in this class reads it.
        /// </summary>
        public bool CanStall { get; set; }

        public float GetEngineFuelRate() => Utils.ODBII2Float(GetData(1, 9));
        public void BlockFuelFlow(bool isBlocked) { }
        public void SetFuelRatio(float ratio) { }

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
            // The engine counts as working when the raw channel value is above zero.
            return GetData(1, 3) > 0;
        }

        protected int GetData(int idChannel, int idValue)
        {
            return _vehicleBase.data.Get(idChannel, idValue);
        }

        public void GetInternalObject()
        {
            electricMotor = (ElectricMotor)_vehicleBase.GetInternalObject(typeof(ElectricMotor));
        }

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            GetInternalObject();
        }
    }
}
