/*
 * Contract for a motion platform: start it in an integer mode with a bool callback, then set its
 * state, emergency stop and motion speed, send pitch, acceleration, rumble effects and a full
 * pose, or return it to its initial position.
 */
using System;
using UnityEngine;

public interface IPlatformService
{
    void StartPlatform(Action<bool> startedAction, int mode);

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
