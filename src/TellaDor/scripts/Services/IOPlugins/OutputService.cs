using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;

using Zenject;

using UnityEngine;

using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.WorkFlow;

/// <summary>
/// Serviço de OS, responsável por abstrair a complexidade da manipulação da plataforma e Force Feedback o OS (Output Service) esconde a complexidade da parte física do equipamento.
/// 
/// STANDARD Range vai de 0 a 1 exceto nos casos de PitchAngles
/// 
/// </summary>
public class OutputService : MonoBehaviour, IOutputService
{

    #region Injections

    [Inject]
    IPlatformService _platformService;

    [Inject]
    IForceFeedbackService _forceFeedbackService;

	[Inject]
	IWorkflowService _workflowService;

    [Inject]
    IContextService _contextService;

    [Inject]
	IConfiguration _configuration;

    [Inject]
	IInputService _inputService;

    #endregion

    #region Private Vars

    bool _platformReady;
    bool _forceFeedbackReady;
	bool _babelExists;
	int platformMode;
	bool simulationOn;

    #endregion

    #region IService Implementation

    public string ServiceName {  get  {  return "OutputService"; }  }

    /// <summary>
    /// True only once both the platform and force feedback callbacks have reported true. A false
    /// from either keeps it false unless that start runs again.
    /// </summary>
    public bool IsServiceReady { get { return _platformReady && _forceFeedbackReady; } }

    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;
	#endregion

	#region IGlobalService Implementation

	/// <summary>
	/// Start Service and set stage of start
	/// </summary>
	public void GlobalInitialization()
	{
		// Must run before StartPlatform, which passes platformMode on; SetPlatformStateByMode also
		// acts only when it is 1.
		_configuration.TryGetValue("Configuration_PlatformMode", out platformMode);
		// Either start may call back before returning. Each callback checks IsServiceReady, so
		// OnServiceReady fires from whichever reports success second.
		StartForceFeedback(OnBabel);
		StartPlatform(OnPlatform);

        _workflowService.OnLoadSimulation += OnLoadSimulation;
		// Every login runs ResetBabel, which sets the reset signals to 1 and SimulationOn to 0.
		_workflowService.OnLogin += ResetBabel;
		_workflowService.OnExitSimulation += OnExitSimulation;

		// The input service may not be ready yet. If so, the button subscriptions wait for its
		// ready event, whose handler then unhooks itself.
		if(ObjectUtil.IsNotNull(_inputService))
		{
			if(!_inputService.IsServiceReady)
			    _inputService.OnServiceReady += OnInputServiceReady;
            else
                SubscribeToRewired();
        }

		// WriteValue drops every write until this line runs, since _babelExists starts false.
		_babelExists = BabelInput.Exists();
    }

    private void OnInputServiceReady(IService service)
    {
        _inputService.OnServiceReady -= OnInputServiceReady;
        SubscribeToRewired();
    }

    private void SubscribeToRewired()
    {
        // Pressing engages the emergency stop and releasing clears it. The same ids must be passed
        // to the unsubscribe calls, or Dispose leaves these handlers attached.
        _inputService.SubscribeButtonPressed(EmergencyStopPlatform,
            624);

        _inputService.SubscribeButtonReleased(RestoreEmergencyStopPlatform,
            624);

        // Axis changes become the platform motion speed, which PlatformService clamps to 0..1.
        _inputService.SubscribeAxisWithZeroOnce(ChangePlatformSpeed,
            625);
    }


    private void UnsubscribeToRewired()
    {    _inputService.UnsubscribeButtonPressed(EmergencyStopPlatform,
        624);

        _inputService.UnsubscribeButtonReleased(RestoreEmergencyStopPlatform,
            624);

        _inputService.UnsubscribeAxisWithZeroOnce(ChangePlatformSpeed,
            625);
    }

    /// <summary>
    /// Removing OnInputServiceReady covers the case where input never became ready. Platform state
    /// 0 is sent here whatever platformMode is.
    /// </summary>
    public void Dispose()
    {
        _workflowService.OnLoadSimulation -= OnLoadSimulation;
        _workflowService.OnLogin -= ResetBabel;
        _workflowService.OnExitSimulation -= OnExitSimulation;

        if (ObjectUtil.IsNotNull(_inputService))
        {
	        UnsubscribeToRewired();
	        _inputService.OnServiceReady -= OnInputServiceReady;
        }

		PlatformToInitialPosition();
		StopRumbling();
		SetPlatformState(0);
	}

	/// <summary>
	/// Start the simulation session and load its Babel parameters
	/// </summary>
	void OnLoadSimulation()
	{
		// Order matters: the resets are cleared and SimulationOn is set before the context
		// variables are written, so the session values land after the reset.
		StartingSession();
		LoadingBabelSessionParameters();
		SetPlatformStateByMode(1);
	}

	/// <summary>
	/// Verify if the service was correctly loaded or not, so it can start as ready or with errors
	/// </summary>
	void OnPlatform(bool status)
	{
		// Reported with the platform's init status code made positive. A later successful callback
		// does not retract the failure.
		_platformReady = status;

		//se nao carregou a platform ou o Babel, chama a falha.
		if (!_platformReady && ObjectUtil.IsNotNull(OnServiceFailed))
			OnServiceFailed(this, 45, Math.Abs(_platformService.InitStatusCode), "Platform Failed");

		if(IsServiceReady)
		    OnServiceReady?.Invoke(this);

	    
	}

	/// <summary>
	/// Verify if the service was correctly loaded or not, so it can start as ready or with errors
	/// </summary>
	void OnBabel(bool status)
	{
        // Mirrors OnPlatform, using the force feedback init code in the failure report.
        _forceFeedbackReady = status;

        //se nao carregou a platform ou o Babel, chama a falha.
        if (!_forceFeedbackReady && ObjectUtil.IsNotNull(OnServiceFailed))
            OnServiceFailed(this, 41, Math.Abs(_forceFeedbackService.InitStatusCode), "Babel Failed");

        if (IsServiceReady)
            OnServiceReady?.Invoke(this);
    }

	/// <summary>
	/// Inicia o force feedback, login com BABEL e conexão
	/// </summary>
	void StartForceFeedback( Action<bool> startedAction)
	{
        _forceFeedbackService.StartForceFeedback(startedAction);
    }

	public void StartFeelingOutput()
	{
        // Activates force feedback, then unlocks the wheel and flags the vehicle as started.
        _forceFeedbackService.SetFBBActive(true);
        _forceFeedbackService.SetFBBLock(false);
        _forceFeedbackService.SetVehicleStarted(true);
    }


	/// <summary>
	/// Set defaults for Force Feedback
	/// </summary>
	public void SetDefaultFeeling()
	{
        // Defaults: both pressures and the wheel type at 0.5, road friction 0.5 with no rugosity,
        // and all dynamic values zero.
        UpdateFBBWheel(0.5f, 0.5f, 0.5f);
		UpdateRoad(0.5f, 0);
		UpdateFBBDynamic(0, 0, 0, 0, 0);
	}

	/// <summary>
	/// Add a reactive force
	/// </summary>
	public void UpdateSelfAligningTorque(float intensity)
	{
		// Only the speed slot carries the torque intensity. Lateral forces and shocks are sent as
		// zero, overwriting any values given through UpdateFBBDynamic.
		_forceFeedbackService.UpdateFBBDynamic(intensity, 0, 0, 0, 0);
	}

	#region Gearbox
	/// <summary>
	/// Called by a gear, so Babel can lock a gear
	/// </summary>
	public void LockGearbox(bool isLocked)
	{
		_forceFeedbackService.SetGearboxLocked(isLocked);
	}

    public void LockSteering(bool isLocked)
    {
        // The steering lock reuses the force feedback lock flag.
        _forceFeedbackService.SetFBBLock(isLocked);
    }
	#endregion





	#region Brake

	/// <summary>
	/// Makes the handlebar experience the brake operation 
	/// </summary>
	public void RumbleBrakePedal(float intensity)
	{
		_forceFeedbackService.SetBrakeVibration(intensity);
	}

    #endregion Brake

	/// <summary>
	/// Sets the Values to configure the feel of a handlebar move
	/// </summary>
	public void UpdateFBBWheel(float leftPressure, float rightPressure, float wheelType)
    {
        _forceFeedbackService.UpdateFBBWheel(leftPressure, rightPressure, wheelType);
    }

    /// <summary>
    /// Send a new information to Babel updating Road parameters (What simulates the ground)
    /// </summary>
    public void UpdateRoad(float friction, float rugosity)
    {
        _forceFeedbackService.UpdateRoad(friction, rugosity);
    }

    /// <summary>
    /// Makes the HandlebarPosition express visually the current A.Steer by replacing the cosmetic with a vibration
    /// </summary>
    public void SetWheelVibration(float intensity)
    {
        _forceFeedbackService.SetWheelVibration(intensity);
    }
    public void UpdateFBBDynamic(float speed, float leftLateralForce, float leftShock, float rightLateralForce, float rightShock)
    { 
        _forceFeedbackService.UpdateFBBDynamic(speed, leftLateralForce, leftShock, rightLateralForce, rightShock);
    }

    public void SendPlatformPosition(float pitch, float roll, float yaw, float accX, float accY, float accZ, float angAcc)
    {
	    _platformService.SendPlatformPosition(pitch, roll, yaw, accX, accY, accZ, angAcc);
    }

	public void SetHandlebarPosition(float value)
	{
		_forceFeedbackService.SetHandlebarPositon(value);
	}
	public void SetHandlebarStrength(float value)
	{
		_forceFeedbackService.SetHandlebarStrength(value);
	}
	#endregion

	#region Platform

	/// <summary>
	/// Start the platform
	/// </summary>
	void StartPlatform(System.Action<bool> startedAction)
	{
        _platformService.StartPlatform(startedAction, platformMode);
	}
	
	public void SetPlatformStateByMode(int value)
	{
		// Only platform mode 1 gets state changes on session load and exit. SetPlatformState below
		// applies in every mode.
		if(platformMode == 1)
		_platformService.SetPlatformState(value);
	}
	public void SetPlatformState(int value)
	{
		_platformService.SetPlatformState(value);
	}

	void EmergencyStopPlatform(InputEventData data)
	{
		_platformService.SetEmergencyStopPlatform(true);
	}

	void RestoreEmergencyStopPlatform(InputEventData data)
	{
		_platformService.SetEmergencyStopPlatform(false);
	}

	void ChangePlatformSpeed(InputEventData data)
	{
		_platformService.UpdateMotionSpeed(data.GetAxis());
	}

	public void PlatformToInitialPosition()
	{
		_platformService.ToInitialPosition();
	}

	/// <summary>
	/// Called every frame, sets the Platform acceleration by vehicles
	/// </summary>
	public void SetPlatformAcceleration(Vector3 acceleration)
	{
		_platformService.UpdateAcceleration(acceleration);
	}

	/// <summary>
	/// Called every frame, sets the Platform rotation by vehicles
	/// </summary>
	public void SetPlatformRotation(Vector3 normalizedRotation)
	{
		// Rotation x is passed as pitch and z as roll, matching UpdatePitch's (roll, pitch) order;
		// y is ignored. Values are expected in -1..1.
		Single a = normalizedRotation.x;
		Single b = normalizedRotation.z;
		_platformService.UpdatePitch(b, a);
	}

	#endregion

	#region Sensations

	/// <summary>
	/// Generate the rumble on Platform
	/// </summary>
	public void RumbleOnSmoothTerrain(float intensity)
	{
		PlayRumble(RumbleType.SmoothTerrain, intensity);
	}

	/// <summary>
	/// Generate the rumble on Platform
	/// </summary>
	public void RumbleOnRoughTerrain(float intensity)
	{
		PlayRumble(RumbleType.RoughTerrain, intensity);
	}

	/// <summary>
	/// Called when there's a stall situation identified
	/// </summary>
	public void RumbleOnStallSituation()
	{
        // Starts the stall effect at full intensity directly on the platform, then sends the same
        // effect again at 0 through PlayRumble.
        _platformService.PlayRumble(RumbleType.StallEffect, 1.0f);
        PlayRumble(RumbleType.StallEffect, 0f);
	}

	public void RumbleOnIgnitionSituation(float intensity)
	{
		PlayRumble(RumbleType.IgnitionEffect, intensity);
	}

	public void RumbleLoadSituation(float intensity)
	{
		PlayRumble(RumbleType.LoadEffect, intensity);
	}

	/// <summary>
	/// Stops the rumble
	/// </summary>
	public void StopRumbling()
	{
		_platformService.StopRumble();
		// Stopping the rumble also zeroes the brake pedal vibration, which runs through force
		// feedback rather than the platform.
		RumbleBrakePedal(0);
	}

	
	/// <summary>
	/// Toca o rumble da plataforma
	/// </summary>
	void PlayRumble(RumbleType type, float intensity)
	{
		_platformService.PlayRumble(type, intensity);
	}
	#endregion



	#region Babel

	public void WriteValue(BabelSignal signal, float value)
	{
		// The write is dropped without notice while _babelExists is false.
		if(_babelExists)
			BabelInput.SetButtonValue(signal, value);
	}
	public void WriteValue(BabelSignal signal, string value)
	{
		if (_babelExists)
			BabelInput.SetValueChar(signal, value);
	}
    public void WriteValue(string signal, float value)
    {
        if (_babelExists)
            BabelInput.SetButtonValue(signal, value);
    }
    /// <summary>
    /// changes parameters of the current babel device
    /// </summary>
    public bool ChangeBabelModuleParameter(Int32 paramIndex, Int32 paramValue)
    {
        // Checks BabelInput.Exists() on every call instead of using the cached _babelExists.
        if (!BabelInput.Exists())
            return false;

        return BabelInput.SetModuleParameter(paramIndex, paramValue);
    }

	/// <summary>
	/// changes current babel config file used and initiates babel
	/// </summary>
    public bool ReloadBabelConfig(String babelConfigName)
	{
		return BabelInput.ReloadBabelConfig(babelConfigName);
	}

    /// <summary>
    /// Changes current babelconfig file, reloads it and starts babel
    /// </summary>
    /// <param name="babelConfigName">name of the new file used</param>
    /// <param name="touchScreenindex">defines screen used for touch screen (0 or 1)</param>
    public void CloseBabelAndReloadConfig(String babelConfigName, Int32 touchScreenindex = -1)
    {
        if (!BabelInput.Exists())
            return;

        // Does nothing for an empty name or an inactive Babel. Otherwise Babel closes now and the
        // reload runs later in a coroutine, so this returns before the reload finishes.
        if (!String.IsNullOrEmpty(babelConfigName) && BabelInput.IsActive())
        {
            BabelInput.CloseBabel();
            Debug.Log("Closing Babel - Time: " + Time.realtimeSinceStartup.ToString());
            StartCoroutine(BabelReloadAsync(babelConfigName, touchScreenindex));
        }
    }

    /// <summary>
    /// coroutine for asynchronous execution with pause in the middle
    /// </summary>
    private IEnumerator BabelReloadAsync(String babelconfigFile, Int32 touchscreenIndex)
    {
        // A real-time wait, so it is unaffected by Time.timeScale. It leaves one second between
        // closing Babel and reloading it.
        yield return new WaitForSecondsRealtime(1.0f);
        if (BabelInput.ReloadBabelConfig(babelconfigFile))
        {
            Debug.Log("BabelConfig Reloaded -- Restarting Babel - Time: " + Time.realtimeSinceStartup.ToString());
            // Restores SimulationOn from the cached flag after the reload. Like every WriteValue,
            // this is skipped while _babelExists is false.
            WriteValue(BabelSignal.SimulationOn, (simulationOn ? 1: 0));
            // A negative index, the default, leaves module parameter 0 unchanged.
            if(touchscreenIndex >= 0)
            {
                Debug.Log("Changing babel parameter 0 value " + touchscreenIndex.ToString());
                ChangeBabelModuleParameter(0, touchscreenIndex);
            }           
        }
        else
        {
            Debug.Log("Babel Error. Config file can't be reloaded");
        }
    }

    void StartingSession()
	{
		WriteValue(BabelSignal.Reset, 0);
		WriteValue(BabelSignal.Reset1, 0);
		WriteValue(BabelSignal.Reset2, 0);
		WriteValue(BabelSignal.Reset3, 0);
		WriteValue(BabelSignal.SimulationOn, 1);
        simulationOn = true;
    }

	void LoadingBabelSessionParameters()
	{
		// Null values are skipped. Strings go through the character write, booleans as 1 or 0, and
		// anything else is cast to float.
		foreach(var pair in _contextService.VariablesToBabel)
			if(pair.Value != null)
			{
				if(pair.Value is String)
					WriteValue(pair.Key, pair.Value.ToString());
				else if(pair.Value is Boolean)
					WriteValue(pair.Key, (Boolean)pair.Value ? 1 : 0);
				else if(pair.Value != null)
					WriteValue(pair.Key, (float) pair.Value);
			}

	}

	void ResetBabel()
	{
		// Sends the current platform speed before the resets, or -1 with no platform service.
		// PlatformService itself also returns -1 while its speed is unknown.
		WriteValue(BabelSignal.PlatformSpeedOutput, ObjectUtil.IsNotNull(_platformService) ? _platformService.GetMotionSpeed() : -1);
		WriteValue(BabelSignal.Reset, 1);
		WriteValue(BabelSignal.Reset1, 1);
		WriteValue(BabelSignal.Reset2, 1);
        WriteValue(BabelSignal.Reset3, 1);
		WriteValue(BabelSignal.SimulationOn, 0);
        simulationOn = false;
    }

    public float ReadValue(String signal)
    {
        return BabelInput.GetRawValue(signal);
    }
    #endregion

    private void OnExitSimulation()
    {
		// Sends the platform home and stops the rumble before resetting Babel. State 0 is sent
		// only in platform mode 1.
		PlatformToInitialPosition();
    	StopRumbling();
		SetPlatformStateByMode(0);
		ResetBabel();
    }
}
