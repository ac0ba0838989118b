/*
 * A component that reads driver inputs such as throttle, brakes, clutch, key state, retarder
 * position and steering. It lets callers set the trailer, hidden and clutch values and the brake
 * bus channel.
 */
using UnityEngine;



namespace VehicleDynamics {
    public interface IVehicleInput : IComponent
    {
        float Throttle();
        bool IsBraking();
        int KeyState();
        bool IsHandbrake();
        float FrontBrake();
        float RearBrake();
        float Brake();
        float ClutchPedal();
        int RetarderPosition();
        bool IsTrailerBrake();
        bool IsHiddenBrake();
        void SetTrailerBrake( float brake );
        float Steer();
        void SetHiddenBrake(float hiddenBrake);
        void SetClutchPedal(float clutchValue);
        void SetBrakeBusChannel( int channel );

    }
}
