using System;

/// <summary>
/// Force Feedback Service stub, always reports Babel as not started
/// </summary>
public class CheckForcefeedbackService : IForceFeedbackService
{

    #region IForceFeedbackService Implementation
    /// <summary>
    /// Reports failure synchronously on every call, so a caller waiting on this callback learns
    /// that force feedback did not start before this method returns.
    /// </summary>
    public void StartForceFeedback(Action<bool> startedAction)
    {
        startedAction.Invoke(false);
    }

    /// <summary>
    /// This still returns the live Babel init code, so a failure report built from it carries
    /// whatever BabelInput last recorded, not a fixed value.
    /// </summary>
    public int InitStatusCode
    {
        get { return BabelInput.InitBabelCode; }
    }
    /// <summary>
    /// Make Force Feedback active while driving
    /// </summary>
    public void SetFBBActive(bool active)
    {
    }


    /// <summary>
    /// Lock Force Feedback 
    /// </summary>
    public void SetFBBLock(bool locked)
    {
    }

    /// <summary>
    /// Sets vehicle started flag in Babel
    /// </summary>
    public void SetVehicleStarted(bool started)
	{
	}

    /// <summary>
    /// Send a new information to Babel updating Wheel configuration
    /// </summary>
    public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
    {
    }

    /// <summary>
    /// Send a new information to Babel updating Road parameters (What simulates the ground)
    /// </summary>
    public void UpdateRoad(float friction, float rugosity)
    {
    }

    /// <summary>
    /// Send a new information to Babel regarding Dynamic parameters of the Force Feedback 
    /// </summary>
    public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    {
    }

    /// <summary>
    /// Makes the HandlebarPosition express visually the current A.Steer by replacing the cosmetic with a vibration
    /// </summary>
    public void SetWheelVibration(float intensity)
    {
    }


    /// <summary>
    /// Makes the handlebar experience a new gear feedback
    /// </summary>
    public void SetGearVibration(float intensity)
    {
    }


    /// <summary>
    /// Makes the handlebar experience the brake operation 
    /// </summary>
    public void SetBrakeVibration(float intensity)
    {
    }


    /// <summary>
    /// Makes the handlebar experience the brake operation 
    /// </summary>
    public void SetClucthVibration(float intensity)
    {
    }


    /// <summary>
    /// Makes the handlebar experience RPM values
    /// </summary>
    public void SetRPMVibration(float intensity)
    {
    }

    /// <summary>
    /// Lock gears by Babel
    /// </summary>
    public void SetGearboxLocked(bool isLocked)
    {
    }

    /// <summary>
    /// Like every setter in this class, this does nothing, so platform positions sent through force
    /// feedback are dropped.
    /// </summary>
    public void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc)
    {
    }


    /// <summary>
    /// changes the current stiffness of the Handlebar
    /// </summary>
    public void SetHandlebarStrength(float value)
    {
    }

    /// <summary>
    /// Changes the actuation speed of the Handlebar
    /// </summary>
    public void SetHBSpeed(float value)
    {
    }

    /// <summary>
    /// Changes the current position of the Handlebar in accordance with what is passed by parameter
    /// </summary>
    public void SetHandlebarPositon(float value)
    {
    }




    #endregion

}
