/*
 * Drives a 3DOF motion platform through static SMK3DOFHandler calls. StartPlatform stores the mode
 * and runs InitPlatform as a coroutine on the injected coroutine service. InitPlatform initializes
 * the device, polls its status, reads the base speed when it is active and reports the outcome
 * through the callback. Pitch and acceleration are cached after conversion by
 * OutputTo3DofConverter, and every update sends both together, so a pitch update resends the last
 * acceleration and vice versa. State changes run through MovePlatform, which repeats the command
 * until the device reports a nonzero status.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

using TellaDor.Services;

/// <summary>
/// Service que conversa com a plataforma
/// </summary>
public class PlatformService : IPlatformService
{
	#region Injections
	[Inject]
	ICoroutineService coroutineService;

	#endregion

    #region IPlatformService Implementation

	/// <summary>
	/// Pitch and acceleration both start at 0.5 on every axis, the same values ToInitialPosition
	/// restores.
	/// </summary>
	private Vector2 _pitch		 	= new Vector2(0.5f, 0.5f);
	private Vector3 _acceleration 	= new Vector3(0.5f, 0.5f, 0.5f);
	Boolean isActive;

	/// <summary>
	/// A value of -1 means no speed is known yet; UpdateMotionSpeed ignores requests until
	/// InitPlatform has read a base speed.
	/// </summary>
	private float _currentSpeed = -1;
	int _modePlatform;

	public void StartPlatform(Action<bool> startedAction, int mode)
	{
		_modePlatform = mode;
		coroutineService.StartCoroutine(this, InitPlatform(startedAction));
	}

	public int InitStatusCode
	{
		get { return SMK3DOFHandler.Init3DOFCode; }
	}
	System.Collections.Generic.IEnumerator<Single> InitPlatform(Action<bool> startedAction)
    {

		if(!SMK3DOFHandler.Initialize3DOF())
		{
			startedAction(false);
			yield break;
		}

		Boolean activated = false;

        // Polls the status once per frame for at most ten frames; if it is still 0 after that, the
        // platform counts as not activated.
        for (int i = 0; i < 10; i++)
        {
            if (SMK3DOFHandler.GetStatus3DOF(0) != 0)
	        {
	            activated = true;
	            break;
	        }
	        yield return 0f;
        }

		// In mode 0, command 1 is sent whether or not activation succeeded.
		if(_modePlatform == 0)
	    	SMK3DOFHandler.SendCommand3DOF(1, 0);

	    if ( activated )
	    {
			_currentSpeed = SMK3DOFHandler.GetBaseSpeed3DOF(0);
	    }
        Debug.Log(DateTime.Now.ToString("HH:mm:ss") + " PlatformService Init Platform Speed " + _currentSpeed.ToString());
        isActive = activated;
	    startedAction(activated);
	}

    public void SetPlatformState(int value)
    {
        coroutineService.StartCoroutine(this, MovePlatform(value));
    }

	IEnumerator<Single> MovePlatform(Int32 value)
    {
		if(!SMK3DOFHandler.Initialize3DOF())
	    	yield break;
        // Each attempt sends the command, then waits two frames before checking the status. It
        // makes up to ten attempts, stops early on a nonzero status and otherwise ends without
        // reporting anything.
        for ( int i = 0; i < 10; i++ )
        {
		    SMK3DOFHandler.SendCommand3DOF(value, 0);
		    yield return 0f;
		    yield return 0f;
            if (SMK3DOFHandler.GetStatus3DOF(0) != 0)
	    	    break;
        }
    }

	public void SetEmergencyStopPlatform(Boolean stopped)
    {
	    if (stopped)
	    {
	        Debug.Log(DateTime.Now.ToString("HH:mm:ss") + " PlatformService Setting Inhibit Mode");
	        SetPlatformState(3);
	    }
	    else
	    {
	        Debug.Log(DateTime.Now.ToString("HH:mm:ss") + " PlatformService Setting Engage Mode");
	        SetPlatformState(1);
	    }

    }

    public bool IsPlatfomInitialized()
    {
        return isActive;
	}

    public void StopPlatform()
    {
        SMK3DOFHandler.Close3DOF();
    }

    public void ToInitialPosition()
	{
        // The assignments inside the call also reset the cached values, so a later pitch-only or
        // acceleration-only update does not resend the old ones.
        SMK3DOFHandler.UpdateMotion3DOF(
            _pitch.x = 0.5f, _pitch.y = 0.5f,
            _acceleration.x = 0.5f, _acceleration.y = 0.5f, _acceleration.z = 0.5f);
	}

	/// <summary>
	/// Update the position of the vehicle
	/// </summary>
	public void UpdatePitch (float roll, float pitch)
	{
		UpdatePitch(new Vector2(roll, pitch));
	}

	/// <summary>
	/// Update the position of the vehicle
	/// </summary>
	void UpdatePitch(Vector2 pitch)
	{
		_pitch = OutputTo3DofConverter.To3DofPitch(pitch);
		UpdateMotion();
	}

	/// <summary>
	/// Update the acceleration of the vehicle
	/// </summary>
	public void UpdateAcceleration(float x, float y, float z)
    {
		UpdateAcceleration(new Vector3(x, y, z));
    }

	/// <summary>
	/// Update the acceleration of the vehicle
	/// </summary>
	public void UpdateAcceleration(Vector3 acceleration)
	{
		_acceleration = OutputTo3DofConverter.To3DofAcceleration(acceleration);
		UpdateMotion();
	}

	void UpdateMotion()
    {
        SMK3DOFHandler.UpdateMotion3DOF(
            _pitch.x, _pitch.y,
            _acceleration.x, _acceleration.y, _acceleration.z);
    }

    public void UpdateMotionSpeed(Single platformSpeed)
    {

        // Nothing is sent before a speed is known. The input is then clamped to 0..1, so 1.4
        // becomes 1, and the device is called only when the clamped value differs from the current
        // speed.
        if(_currentSpeed == -1)
			return;

        platformSpeed = Mathf.Clamp01(platformSpeed);
        if(_currentSpeed != platformSpeed)
        {
            Debug.Log(DateTime.Now.ToString("HH:mm:ss") +  " Changing Platform Speed, Old Speed: " + _currentSpeed.ToString() + "   New Speed: " + platformSpeed.ToString());
            _currentSpeed = platformSpeed; 
            SMK3DOFHandler.UpdateMotionSpeed3DOF(_currentSpeed);
        }
        
    }

    public Vector3 GetCurrentAcceleration()
    {
        // Converts the cached device values back to vehicle axes with OutputTo3DofConverter.
        return OutputTo3DofConverter.ToVehicleAcceleration(_acceleration);
    }
    public void PlayRumble(RumbleType type, Single intensity)
    {
        SMK3DOFHandler.PlayRumble3DOF(type.Value, intensity);
    }


    public void StopRumble()
    {
        SMK3DOFHandler.StopRumble3DOF();
    }

    public void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc)
    {
    }

    public float GetMotionSpeed()
    {
        return _currentSpeed;
    }
    #endregion

}
