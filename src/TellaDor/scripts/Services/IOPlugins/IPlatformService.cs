using System;
using UnityEngine;

/// <summary>
/// The motion platform of the cockpit (SMK 3DOF): it starts in a mode, is moved by the vehicle's pitch, roll and
/// accelerations (ranges of the OutputService, -1 to 1), plays rumble effects, changes state (stopped, engaged,
/// inhibited) and motion speed.
/// </summary>
public interface IPlatformService
{
    /// <summary>Starts the platform; startedAction receives whether it answered.</summary>
    void StartPlatform(Action<bool> startedAction, int mode);

    /// <summary>The code the platform's start returned (an error code when it failed).</summary>
    int InitStatusCode { get; }

    void SetPlatformState(int value);
    void SetEmergencyStopPlatform(bool value);
    void UpdateMotionSpeed(float speed);
    float GetMotionSpeed();
    void ToInitialPosition();
    void UpdatePitch(float roll, float pitch);
    void UpdateAcceleration(Vector3 acceleration);
    void PlayRumble(RumbleType type, float intensity);
    void StopRumble();
    void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc);
}
