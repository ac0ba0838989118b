using System;
using UnityEngine;

/// <summary>
/// Force Feedback Service, communicate with Babel (so let's feel the wheel turning ;)
/// </summary>
public class ForceFeedbackService : IForceFeedbackService
{

    #region IForceFeedbackService Implementation
    /// <summary>
    /// Start communication with Babel
    /// </summary>
    public void StartForceFeedback(Action<bool> startedAction)
    {
	    // Initialization runs synchronously and its result goes straight to the callback.
	    // OutputService reads InitStatusCode after a false result.
	    startedAction.Invoke(BabelInput.InitializeBabel());
    }

    public int InitStatusCode
    {
        get { return BabelInput.InitBabelCode; }
    }
    /// <summary>
    /// Make Force Feedback active while driving
    /// </summary>
    public void SetFBBActive(bool active)
    {
        // The native calls take ints, so booleans are sent as 1 or 0.
        SMKBabel.FFB_setActive(active ? 1 : 0);
    }


    /// <summary>
    /// Lock Force Feedback 
    /// </summary>
    public void SetFBBLock(bool locked)
    {
        SMKBabel.FFB_setLock(locked ? 1 : 0);
    }

    /// <summary>
    /// Sets vehicle started flag in Babel
    /// </summary>
    public void SetVehicleStarted(bool started)
	{
        SMKBabel.FFB_setVehicleStarted(started ? 1 : 0);
	}

    /// <summary>
    /// Send a new information to Babel updating Wheel configuration
    /// </summary>
    public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
    {
        SMKBabel.FFB_updateWheelParameters(leftPressure, rightPressure, wheelType);
    }

    /// <summary>
    /// Send a new information to Babel updating Road parameters (What simulates the ground)
    /// </summary>
    public void UpdateRoad(float friction, float rugosity)
    {
        SMKBabel.FFB_updateRoadParameters(friction, rugosity);
    }

    /// <summary>
    /// Send a new information to Babel regarding Dynamic parameters of the Force Feedback 
    /// </summary>
    public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    {
        SMKBabel.FFB_updateDynamicParameters(speed, leftLateralForce, leftShock, rightLateralForce, rightShock);
    }

    /// <summary>
    /// Makes the HandlebarPosition express visually the current A.Steer by replacing the cosmetic with a vibration
    /// </summary>
    public void SetWheelVibration(float intensity)
    {
        // The vibrations go through Babel signal values instead of the FFB_ native calls used
        // above.
        BabelInput.SetButtonValue(BabelSignal.WheelVibration, intensity);
    }


    /// <summary>
    /// Makes the handlebar experience a new gear feedback
    /// </summary>
    public void SetGearVibration(float intensity)
    {
        BabelInput.SetButtonValue(BabelSignal.GearVibration, intensity);
    }


    /// <summary>
    /// Makes the handlebar experience the brake operation 
    /// </summary>
    public void SetBrakeVibration(float intensity)
    {
        BabelInput.SetButtonValue(BabelSignal.BrakeVibration, intensity);
    }


    /// <summary>
    /// Makes the handlebar experience the brake operation 
    /// </summary>
    public void SetClucthVibration(float intensity)
    {
        BabelInput.SetButtonValue(BabelSignal.ClutchVibration, intensity);
    }


    /// <summary>
    /// Makes the handlebar experience RPM values
    /// </summary>
    public void SetRPMVibration(float intensity)
    {
        BabelInput.SetButtonValue(BabelSignal.RPMVibration, intensity);
    }

    /// <summary>
    /// Lock gears by Babel
    /// </summary>
    public void SetGearboxLocked(bool isLocked)
    {
        // Convert.ToSingle maps true to 1 and false to 0.
        BabelInput.SetButtonValue(BabelSignal.GearLock, Convert.ToSingle(isLocked));
    }



    /// <summary>
    /// changes the current stiffness of the Handlebar
    /// </summary>
    public void SetHandlebarStrength(float value)
    {
        SMKBabel.FFB_setStrongness(value);
    }



    /// <summary>
    /// Changes the current position of the Handlebar in accordance with what is passed by parameter
    /// </summary>
    public void SetHandlebarPositon(float value)
    {
        // The value is sent on without any range check.
        SMKBabel.FFB_updateSteeringPosition(value);
    }




    #endregion

}
