/*
 * Contract for a force feedback device: start it with a callback that receives a bool, read its
 * init status code, then push wheel, road, dynamic, vibration and handlebar values and the lock,
 * active and started flags.
 */
using System;

public interface IForceFeedbackService
{
    void StartForceFeedback(Action<bool> startedAction);

    int InitStatusCode { get; }

    void SetFBBActive(bool active);
    void SetFBBLock(bool locked);
    void SetVehicleStarted(bool started);
    void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType);
    void UpdateRoad(float friction, float rugosity);
    void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock);
    void SetWheelVibration(float intensity);
    void SetBrakeVibration(float intensity);
    void SetGearboxLocked(bool isLocked);
    void SetHandlebarStrength(float value);
    void SetHandlebarPositon(float value);
}
