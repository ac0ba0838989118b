using System;

/// <summary>
/// The force feedback of the cockpit's steering wheel, driven through the Babel board: the wheel's, road's and dynamic
/// parameters, vibrations, the wheel's lock, strength and position, and the gearbox lock.
/// </summary>
public interface IForceFeedbackService
{
    /// <summary>Starts the force feedback; startedAction receives whether it answered.</summary>
    void StartForceFeedback(Action<bool> startedAction);

    /// <summary>The code the start returned (an error code when it failed).</summary>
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
