/*
 * Simulates a blow-out on one wheel. Break shrinks the wheel radius, swaps in a flat, low-grip
 * tire friction, gives the body a sideways push scaled by speed and shakes the force-feedback
 * wheel; Repair undoes these changes. Setup caches the wheel index, its normal radius and
 * friction, the rigidbody and the force-feedback connection, so it must run before either call.
 * When a tire pressure emulator exists, Repair lets it refresh the wheel instead of writing back
 * the cached values.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
    [Serializable]
    public class LeftTireBlast : WheelBreakdown
    {
        /// <summary>
        /// Fraction of the normal radius left after the blast: 0.75 turns a 0.4 m wheel into a 0.3
        /// m one.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float radiusPercentage = 0.75f;

        /// <summary>
        /// Speed at which the push in Blast reaches its full 300.
        /// </summary>
        [Tooltip("Max Speed in m/s")]
        public float speedLimit = 27.7f;

        [SerializeField] 
        private readonly TireFriction blastFriction = new TireFriction()
        {
            model = TireFriction.Model.Flat,
            settings = new TireFriction.Settings() 
            {
                adherentFriction = 0.45f
            }
        };

        private int wheelIndex;
        private float normalRadius;
        private VehiclePhysics.TireFriction normalTyreFriction;
        private VPTirePressureEmulator vPTirePressureEmulator;
        private Rigidbody rb;
        private Vector3 blastPosition;
        private ForcefeedbackHardwareConnection fbb;

        public override Id Id => Id.BlowoutLeftTire;

        public override string Locution => "Locution_1120";

        public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            vPTirePressureEmulator = userVehicle.Dynamics.VehicleTransform.Transform.GetComponentInChildren<VPTirePressureEmulator>();
            wheelIndex = GetWheelIndex(0,WheelPosition.Default);
            normalRadius = GetWheelRadius(wheelIndex);
            normalTyreFriction = GetTireFriction();
            rb = vehicleBase.cachedRigidbody;
            fbb = userVehicle.GetComponentInVehicle<ForcefeedbackHardwareConnection>();
        }

        public override void Repair()
        {
            // fbb is used below without a null check, so the vehicle needs a force-feedback
            // connection.
            if (vPTirePressureEmulator == null)
            {
                SetRadius(normalRadius);
                SetTyreFriction(normalTyreFriction);
            }
            else
            {
                vPTirePressureEmulator.Refresh();
            }
            fbb.ResetForceFeedback();
            fbb.SetDefaultFeeling();
            base.Repair();
        }

        public override void Break()
        {
            SetRadius(normalRadius * radiusPercentage);
            SetTyreFriction(blastFriction);

            Blast();
            base.Break();
        }

        private void Blast()
        {
            blastPosition = vehicleBase.GetWheelLocalPosition(GetWheel());
            // At 13.85 m/s, half of 27.7, the push is 300 × 0.5 = 150. It is applied along the
            // body's local negative x axis as an acceleration, which ignores mass.
            var decelerationForce = 300 * (rb.velocity.magnitude / speedLimit);
            rb.AddRelativeForce(-Vector3.right * decelerationForce, ForceMode.Acceleration);
            
            fbb.UpdateFBBWheel(0.35f, 0.5f, 0.5f);
            fbb.UpdateRoad(0.5f,0.4f);
        }

        private void SetRadius(float newRadius)
        {
            SetWheelRadius(wheelIndex, newRadius);
        }

        private void SetTyreFriction(TireFriction newTyreFriction)
        {
            SetWheelTireFriction(wheelIndex,newTyreFriction);
        }
    }
}
