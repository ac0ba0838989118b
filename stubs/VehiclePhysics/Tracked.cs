// Stands in for Vehicle Physics Pro's tracked vehicles: an engine on the Input channel's key and throttle whose hydraulic
// pumps turn the two tracks; the body moves at their mean speed and turns by their difference over the tracks' gauge.
using System;
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    // The two track inputs (-1 ... 1), each a share of the tracks' top speed; the tracks stand while the engine is off.
    public class VPTrackedVehicleController : VehicleBase
    {
        public float leftTrackInput;
        public float rightTrackInput;
        public Engine.Settings engine = new Engine.Settings();

        readonly Drivetrain drivetrain = new Drivetrain();
        float gauge = 2f;   // m between the tracks' middles

        const float TrackResponseTime = 0.5f;   // s to reach the speed asked
        private protected virtual float TopSpeed => 3f;   // m/s

        protected override void OnInitialize()
        {
            SetWheelsFromColliders(GetComponentsInChildren<VPWheelCollider>(true));
            float left = 0f, right = 0f;
            foreach (var ws in wheelState)
            {
                float x = GetWheelLocalPosition(ws.wheelCol).x;
                left = Mathf.Min(left, x);
                right = Mathf.Max(right, x);
            }
            if (right - left > 0.1f) gauge = right - left;
        }

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            drivetrain.engine.settings = engine;
            drivetrain.Run(this, input, 0, input[InputData.Throttle] / 10000f, 0f, out _, out _);
            bool pumping = drivetrain.engine.sensorWorking;
            float left = pumping ? Mathf.Clamp(leftTrackInput, -1f, 1f) * TopSpeed : 0f;
            float right = pumping ? Mathf.Clamp(rightTrackInput, -1f, 1f) * TopSpeed : 0f;
            float mass = cachedRigidbody != null ? cachedRigidbody.mass : 1f;
            driveForce = ((left + right) * 0.5f - speed) * mass / TrackResponseTime;
            // the left track faster than the right one turns the body to the right
            float turnRate = (left - right) / gauge;
            transform.rotation = Quaternion.Euler(0f, turnRate * Mathf.Rad2Deg * Time.fixedDeltaTime, 0f) * transform.rotation;
        }

        protected override void DoUpdateData() => drivetrain.Write(this);

        public override object GetInternalObject(Type type)
        {
            if (type == typeof(Engine)) return drivetrain.engine;
            if (type == typeof(Engine.Settings)) return engine;
            return null;
        }
    }

    // Tracks turned by hydraulic motors whose top rpm is maxTrackRpm.
    public class VPHydraulicTrackedVehicleController : VPTrackedVehicleController
    {
        public float maxTrackRpm = 60f;

        const float SprocketRadius = 0.4f;   // m
        private protected override float TopSpeed => maxTrackRpm * Block.RpmToRad * SprocketRadius;
    }
}
