/*
 * Holds a throttle value that can be frozen: while locked, every write through NormalizedThrottle
 * is replaced by the stored locked value. LockThrottle captures the current throttle, and
 * Initialize sets all three fields directly, ignoring the lock.
 */
using UnityEngine;
using VehicleDynamics;

public class XEThrottle : VehicleDynamics.ComponentBasedModel.BaseVehicleComponent, VehicleDynamics.IXEThrottle
{
	private float _throttle;
	public float NormalizedThrottle
	{
		get { return _throttle; }
		set { SetThrottle(value); }
	}

	public float FinalGas { get; private set; }
	public float ThrottleLockedValue { get; private set; }
	public bool IsThrottleLocked { get; private set; }

    public void Initialize(float throttleValue, float throttleLockedValue, bool isLocked)
    {
	    _throttle = throttleValue;
	    ThrottleLockedValue = throttleLockedValue;
	    IsThrottleLocked = isLocked;
    }  
    
    public void LockThrottle()
    {
	    ThrottleLockedValue = _throttle;
	    IsThrottleLocked = true;
    }
    
    public void UnlockThrottle()
    {
	    IsThrottleLocked = false;
    }

    public float GetThrottle()
    {
	    return _throttle;
    }

    private void SetThrottle(float value)
    {
	    if(!IsThrottleLocked)
	    {
		    _throttle = value;
		    return;
	    }
	    // The incoming value is discarded: locked at 0.4, setting 0.9 leaves 0.4.
	    _throttle = ThrottleLockedValue;
    }
}
