using System;
using UnityEngine;

/// <summary>
/// Service of a Fake platform, for Unit tests
/// </summary>
public class FakePlatformService : IPlatformService
{

    #region IPlatformService Implementation

    public void StartPlatform(Action<bool> startedAction, int mode)
    {
        startedAction.Invoke(true);
    }

    public int InitStatusCode
    {
        get { return 0; }
    }

    public void StopPlatform()
    {
    }

    public bool IsPlatfomInitialized()
    {
        return false;
    }

    public void ToInitialPosition()
    {
    }

    /// <summary>
    /// Update the position of the vehicle
    /// </summary>
    public void UpdatePitch(float roll, float pitch)
    {}

    /// <summary>
    /// Update the acceleration of the vehicle
    /// </summary>
    public void UpdateAcceleration(float x, float y, float z)
    {}

    /// <summary>
    /// Update the acceleration of the vehicle
    /// </summary>
    public void UpdateAcceleration(Vector3 acceleration)
    {}

    public Vector3 GetCurrentAcceleration()
    {
        return Vector3.zero;
    }
    public void PlayRumble(RumbleType type, Single intensity)
    {
    }

    public void StopRumble()
    {
    }
	public void SetPlatformState(int value)
	{
	}

    public void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc)
    {
    }

    public void UpdateMotionSpeed(float speed)
    {
    }

    public float GetMotionSpeed()
    {
        return 0;
    }

    public void SetEmergencyStopPlatform(bool value)
    {
    }

    #endregion

}
