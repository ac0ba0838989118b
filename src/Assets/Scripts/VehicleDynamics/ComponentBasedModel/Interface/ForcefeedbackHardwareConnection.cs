/*
 * Keeps the force-feedback settings for the wheel and road effect as properties clamped to 0..1,
 * loaded from the serialized defaults on Awake. ResetForceFeedback zeroes them and
 * SetDefaultFeeling restores the defaults. Other code reads the properties.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ForcefeedbackHardwareConnection : BaseForcefeedbackHardwareConnection
    {
        [SerializeField] private float defaultWheelStiffness = 0.5f;
        [SerializeField] private float defaultWheelDamping = 0.3f;
        [SerializeField] private float defaultWheelFriction = 0.2f;
        [SerializeField] private float defaultRoadStrength = 0.1f;
        [SerializeField] private float defaultRoadFrequency = 0.2f;

        public float WheelStiffness { get; private set; }
        public float WheelDamping { get; private set; }
        public float WheelFriction { get; private set; }
        public float RoadStrength { get; private set; }
        public float RoadFrequency { get; private set; }

        private void Awake()
        {
            // Fills the properties at start, so they hold the defaults from Awake on.
            SetDefaultFeeling();
        }

        public void ResetForceFeedback()
        {
            // Goes through the same setters, so all five properties become exactly 0.
            UpdateFBBWheel(0f, 0f, 0f);
            UpdateRoad(0f, 0f);
        }

        public void SetDefaultFeeling()
        {
            UpdateFBBWheel(defaultWheelStiffness, defaultWheelDamping, defaultWheelFriction);
            UpdateRoad(defaultRoadStrength, defaultRoadFrequency);
        }

        public void UpdateFBBWheel(float stiffness, float damping, float friction)
        {
            // Each value is clamped on its own: 1.5 is stored as 1 and -0.2 as 0. The serialized
            // defaults pass through the same clamp.
            WheelStiffness = Mathf.Clamp01(stiffness);
            WheelDamping = Mathf.Clamp01(damping);
            WheelFriction = Mathf.Clamp01(friction);
        }

        public void UpdateRoad(float strength, float frequency)
        {
            RoadStrength = Mathf.Clamp01(strength);
            RoadFrequency = Mathf.Clamp01(frequency);
        }
    }
}
