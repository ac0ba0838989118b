using System;

using Zenject;

using UnityEngine;

using TellaDor.Services;
using TellaDor.Services.WorkFlow;

/// <summary>
/// Serviço de OS falso, para testar Plugins
/// </summary>
public class FakeOutputService : IOutputService
{
	#region IService Implementation

	/// <summary>
	/// Ready from construction, before GlobalInitialization runs.
	/// </summary>
	public string ServiceName { get { return "FakeOutputService"; } }
	public bool IsServiceReady { get { return true; } }

	#endregion

	#region IGlobalService Implementation

	/// <summary>
	/// Raises OnServiceReady synchronously, so only handlers subscribed before this call are
	/// notified. A later subscriber never hears it.
	/// </summary>
	public void GlobalInitialization()
	{
		if(ObjectUtil.IsNotNull(OnServiceReady))
			OnServiceReady(this);
	}

	public event ServiceReady OnServiceReady;
	/// <summary>
	/// The accessors discard handlers: subscribing is accepted but nothing is stored, so this event
	/// can never fire.
	/// </summary>
	public event ServiceInitializationFailed OnServiceFailed
	{
		add { }
		remove { }
	}

	#endregion

	#region Babel Force Feedback

	/// <summary>
	/// Inicia o force feedback, login com BABEL e conexão
	/// </summary>
	public void StartFeelingOutput()
	{
	}

	/// <summary>
	/// Set defaults for Force Feedback
	/// </summary>
	public void SetDefaultFeeling()
    {
    }

	/// <summary>
	/// Add a reactive force
	/// </summary>
	public void UpdateSelfAligningTorque(float intensity)
	{
	}
	#endregion

	#region Platform
	/// <summary>
	/// Start the platform
	/// </summary>
	public void PlatformToInitialPosition()
	{
	}
	/// <summary>
	/// Called every frame, sets the Platform acceleration by vehicles
	/// </summary>
	public void SetPlatformAcceleration(Vector3 acceleration)
	{
	}

	/// <summary>
	/// Called every frame, sets the Platform rotation by vehicles
	/// </summary>
	public void SetPlatformRotation(Vector3 normalizedRotation)
	{
	}
	#endregion

	#region Sensations
	public void RumbleOnSmoothTerrain(float intensity)
	{
	}
	public void RumbleOnRoughTerrain(float intensity)
	{
	}
	public void RumbleOnStallSituation()
	{
	}
	public void RumbleOnIgnitionSituation(float intensity)
	{
	}
	public void RumbleBrakePedal(float intensity)
	{
	}
	public void RumbleLoadSituation(float intensity)
	{
	}
	public void StopRumbling()
	{
	}
	#endregion

	#region Babel
	/// <summary>
	/// Called by a gear, so Babel can lock a gear
	/// </summary>
	public void LockGearbox(bool isLocked)
	{
	}
    public void LockSteering(bool isLocked)
    {
    }
    public void WriteValue(BabelSignal signal, float value)
    {
    }
    public void WriteValue(BabelSignal signal, string value)
    {
    }
    public void WriteValue(string signal, float value)
    {
    }
    /// <summary>
    /// Explicit implementations, reachable only through an IOutputService reference; both always
    /// report failure.
    /// </summary>
    bool IOutputService.ChangeBabelModuleParameter(Int32 paramIndex, Int32 paramValue)
    {
        return false;
    }
    bool IOutputService.ReloadBabelConfig(String babelConfigName)
	{
        return false;
    }
    public void CloseBabelAndReloadConfig(String babelConfigName, Int32 touchScreenindex = -1)
    {
    }
    /// <summary>
    /// Always 0, whatever signal name is passed.
    /// </summary>
    public float ReadValue(string signal)
    {
        return 0;
    }
    public void Dispose()
    {
    }
    public void SetWheelVibration(float intensity)
    {
    }
    public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    {
    }
    public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
    {
    }
    public void UpdateRoad(float friction, float rugosity)
    {
    }
    public void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc)
    {
    }
	public void SetHandlebarPosition(float value)
	{
	}
	public void SetHandlebarStrength(float value)
	{
	}
	#endregion
}
