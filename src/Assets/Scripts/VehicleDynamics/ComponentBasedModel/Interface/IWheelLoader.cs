/*
 * Defines two wheel loader contracts. IWheelLoader takes boom and bucket inputs behind enable
 * flags and reports local rotations and positions. IWheelLoaderAGX drives boom and bucket through
 * normalized speed commands and adds floating mode, activity flags and input blocking.
 */
using UnityEngine;


namespace VehicleDynamics {
    public interface IWheelLoader 
    {
        bool ArmEnabled { get; set; }
        bool BucketEnabled { get; set; }

        Quaternion BoomLocalRotation { get; }
        Quaternion BucketLocalRotation { get; }
        Quaternion SteeringLocalRotation { get; }
        float BoomPosition { get; }
        float BucketPosition { get; }

        void SetBoomInput(float input);
        void SetBucketInput(float input);
    }

    public interface IWheelLoaderAGX
    {
        bool WheelLoaderModeEnabled { get; set; }
        /// <summary>
        /// Floating mode is set and read through methods here, not through a property.
        /// </summary>
        void FloatingModeEnabled(bool enable);
        bool IsFloatingModeEnabled();


        float NormalizedBoomSpeedCmd { get; set; }
        float NormalizedBucketSpeedCmd { get; set; }
        float BoomValue  { get; }
        float BucketValue { get; }

        bool IsBoomActive { get; }
        bool IsBucketActive { get; }
        bool InputsBlocked { get; set; }
    }
}
