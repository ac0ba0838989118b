/*
 * Passes brake and handbrake ratios into the vehicle physics input channel. It also keeps a set of
 * blockers that force full service braking. Init must run before Block, Unblock or IsBlocked,
 * because it creates that set. InjectDependencies supplies the vehicle whose data channels receive
 * every write. The retarder level is only stored here, while the retarder torque is read back from
 * the physics output channel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    [Serializable]
    public class BrakesComponent : ComponentBasedModel.BaseVehicleComponent, IVehicleBrakes
    {
        private bool init;
        private VehiclePhysics.VehicleBase vehicle;
        /// <summary>
        /// Any object can hold a block. Because this is a HashSet, adding the same object twice
        /// counts once, and one Unblock removes it.
        /// </summary>
        private HashSet<object> lockList;
        private int retarderLevel;

        public float NormalizedBrakeTorque { get; set; }

        public float Effectiveness { get; set; }

        public float NormalizedHandBrakeTorque { get; set; }

        public bool HandBrakeEngaged { get; set; }

        /// <summary>
        /// Stored as given with no clamping; the next and previous steps below likewise just add or
        /// subtract one.
        /// </summary>
        public void SetRetarderLevel(int value)
        {
            retarderLevel = value;
        }

        public void SetNextRetarderLevel()
        {
            retarderLevel++;
        }

        public void SetPreviousRetarderLevel()
        {
            retarderLevel--;
        }

        public bool IsBlocked => lockList.Count>0;

        public void SetBrakesInput(float ratio)
        {
            // While any blocker is held, the pedal ratio is replaced by 1.
            ratio = this.IsBlocked ? 1f : ratio;

            SetBrakes(ratio);
        }

        public void SetHandbrakeInput(float ratio)
        {
            SetHandbrake(ratio);
            NormalizedHandBrakeTorque = ratio;
            HandBrakeEngaged = ratio > 0f;
        }

        public float FrontBrake { get; private set; }
        public float RearBrake { get; private set; }
        
        /// <summary>
        /// The front brake feeds the service brake path, and the rear brake below feeds the
        /// handbrake path.
        /// </summary>
        public void SetFrontBrakeInput(float ratio)
        {
            FrontBrake = ratio;
            SetBrakesInput(ratio);
        }
        
        public void SetRearBrakeInput(float ratio)
        {
            RearBrake = ratio;
            SetHandbrakeInput(ratio);
        }
        
        public void Block(object obj)
        {
            lockList.Add(obj);
            // The brakes are applied at once instead of waiting for the next input. Unblock does
            // not release them; the next SetBrakesInput call does.
            SetBrakes(1f);
        }

        public void Unblock(object obj)
        {
            lockList.Remove(obj);
        }

        public void ForceUnblock()
        {
            lockList.Clear();
        }

        public int RetarderLevel()
        {
            return retarderLevel;
        }

        public int RetarderTorque()
        {
            return vehicle.data.Get(VehiclePhysics.Channel.Output, (int)VehiclePhysics.Specialized.VPDieselElectricController.SimulationDataOutput.RetarderTorque);
        }

        private void SetBrakes(float ratio)
        {
            int brakesODB = VehicleDynamics.Utils.Float2ODBII(ratio, 0x2710);
            vehicle.data.Set( VehiclePhysics.Channel.Input, (int)VehiclePhysics.VehiclePhysicsCodes.Brake, brakesODB);
        }

        private void SetHandbrake(float ratio)
        {
            int brakesODB = VehicleDynamics.Utils.Float2ODBII(ratio, 0x2710);
            vehicle.data.Set(VehiclePhysics.Channel.Input, (int)VehiclePhysics.VehiclePhysicsCodes.Handbrake, brakesODB);
        }

        public override void Init()
        {
            lockList = new HashSet<object>();
        }

        public override void InjectDependencies(ComponentBasedModel.IContainer container)
        {
            vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
        }
    }
}
