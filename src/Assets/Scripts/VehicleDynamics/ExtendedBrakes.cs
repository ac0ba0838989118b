/*
 * Holds normalized brake, handbrake, emergency and retarder requests and writes them into the
 * VehiclePhysics data bus just before each update of the vehicle's blocks. The setters only clamp
 * and store their values. Nothing reaches the vehicle until ApplyBrakes runs from the
 * onBeforeUpdateBlocks event, which SetVehiclePhysics hooks up, so that call must come first.
 * While any object holds a block, the pedal is forced to full until every blocker has been
 * removed.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class ExtendedBrakes : IExtendedBrakes, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Top retarder level; a manual ratio of 0.6 becomes RoundToInt(0.6 * 5) = 3.
        /// </summary>
        private const int MaxRetarderLevel = 5;

        /// <summary>
        /// A set, so an object that blocks twice counts once and is released by a single Unblock.
        /// </summary>
        private readonly HashSet<object> blockers = new HashSet<object>();
        private VehicleBase vehicle;
        private float brake, handbrake, emergency;
        private int retarderLevel;

        public float AdditionalBrakeTorque { get; set; }
        public bool FrontBrakesOn { get; set; } = true;
        public bool AutoRetarderMode { get; set; }
        public float Effectiveness { get; set; } = 1f;
        public float FrontBrake { get; private set; }
        public float RearBrake { get; private set; }
        public bool IsBlocked => blockers.Count > 0;
        public bool HandBrakeEngaged { get; set; }

        public float NormalizedBrakeTorque
        {
            get { return brake; }
            set { SetBrakesInput(value); }
        }

        public float NormalizedHandBrakeTorque
        {
            get { return handbrake; }
            set { SetHandbrakeInput(value); }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // Unhooks from the previous vehicle so ApplyBrakes does not run for two vehicles or
            // twice per step.
            if (vehicle != null)
                vehicle.onBeforeUpdateBlocks -= ApplyBrakes;
            vehicle = vehiclebase;
            vehicle.onBeforeUpdateBlocks += ApplyBrakes;
        }

        public void SetBrakesInput(float ratio)
        {
            brake = Mathf.Clamp01(ratio);
        }

        public void SetHandbrakeInput(float ratio)
        {
            handbrake = Mathf.Clamp01(ratio);
            // Any positive ratio counts as engaged; only exactly 0 releases it.
            HandBrakeEngaged = handbrake > 0f;
        }

        /// <summary>
        /// Front and rear inputs reuse the pedal and handbrake channels, so the rear input is the
        /// handbrake.
        /// </summary>
        public void SetFrontBrakeInput(float ratio)
        {
            SetBrakesInput(ratio);
        }

        public void SetRearBrakeInput(float ratio)
        {
            SetHandbrakeInput(ratio);
        }

        public void SetEmergencyBrake(float ratio)
        {
            emergency = Mathf.Clamp01(ratio);
        }

        public void SetManualRetarder(float ratio)
        {
            SetRetarderLevel(Mathf.RoundToInt(Mathf.Clamp01(ratio) * MaxRetarderLevel));
        }

        public void SetRetarderLevel(int value)
        {
            retarderLevel = Mathf.Clamp(value, 0, MaxRetarderLevel);
        }

        public void SetNextRetarderLevel()
        {
            SetRetarderLevel(retarderLevel + 1);
        }

        public void SetPreviousRetarderLevel()
        {
            SetRetarderLevel(retarderLevel - 1);
        }

        public int RetarderLevel()
        {
            // Auto mode gives the top level whenever the pedal is pressed at all; the stored
            // manual level returns once the pedal is released.
            return AutoRetarderMode && brake > 0f ? MaxRetarderLevel : retarderLevel;
        }

        public int RetarderTorque()
        {
            // Reads back the retarder torque the vehicle reports, or 0 before a vehicle is
            // attached.
            return vehicle != null ? vehicle.data.Get(Channel.Vehicle, OutputData.RetarderTorque) : 0;
        }

        public void Block(object obj)
        {
            blockers.Add(obj);
        }

        public void Unblock(object obj)
        {
            blockers.Remove(obj);
        }

        public void ForceUnblock()
        {
            blockers.Clear();
        }

        // Before the vehicle's blocks step: the pedal (on the front wheels only while their brakes are on), the
        // handbrake, the retarder and the additional torque.
        private void ApplyBrakes()
        {
            // A block ignores the inputs and Effectiveness entirely. Otherwise the stronger of
            // pedal and emergency is scaled: brake 0.4, emergency 0.7 and Effectiveness 0.5 give
            // 0.35.
            float pedal = IsBlocked ? 1f : Mathf.Max(brake, emergency) * Effectiveness;
            FrontBrake = FrontBrakesOn ? pedal : 0f;
            RearBrake = pedal;
            // With the front brakes off, the brake channel gets 0 and the pedal reaches the rear
            // wheels only through AddRearBrakeRatio below.
            vehicle.data.Set(Channel.Input, InputData.Brake, Utils.Float2ODBII(FrontBrakesOn ? pedal : 0f, 10000f));
            // Emergency also drives the handbrake channel, so it acts through both paths.
            vehicle.data.Set(Channel.Input, InputData.Handbrake, Utils.Float2ODBII(Mathf.Max(handbrake, emergency), 10000f));
            vehicle.data.Set(Channel.Input, InputData.Retarder, RetarderLevel());
            // Per-axle rear braking is only reached when the vehicle is a VPVehicleController.
            if (!FrontBrakesOn && vehicle is VPVehicleController controller)
                controller.AddRearBrakeRatio(pedal);
            // The extra torque is split evenly on every step: 2000 over 4 wheels adds 500 to each
            // wheel.
            if (AdditionalBrakeTorque > 0f)
                for (int i = 0; i < vehicle.wheelCount; i++)
                    vehicle.AddWheelBrakeTorque(i, AdditionalBrakeTorque / vehicle.wheelCount);
        }
    }
}
