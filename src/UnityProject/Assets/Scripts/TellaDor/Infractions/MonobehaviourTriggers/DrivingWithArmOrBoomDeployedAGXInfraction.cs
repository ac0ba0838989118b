/*
 * Fires an infraction when the excavator keeps moving at or above SpeedLimit, with boom or stick
 * at or past its limit, for TimeToInfractionInSeconds of continuous unscaled time. After firing, a
 * realtime cooldown of CooldownTimeInSeconds pauses checking and holds IsInfringing true. Init
 * enables the component only when both the excavator and the drive train are found.
 */
using System.Collections;
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class DrivingWithArmOrBoomDeployedAGXInfraction : InfractionMonobehaviour
	{
		public float CooldownTimeInSeconds = 5f;

		public float TimeToInfractionInSeconds = 5f;
		public float SpeedLimit = 1f;
		public float BoomLimit = 5f;
		public float StickLimit = 10f;

		private float _currentInfractionTime;
		private bool _isCooldown = false;
		private bool _isInfringing;
		private IVehicleService _vehicleService;
		private IExcavatorAGX _iExcavatorAGX;
		private DriveTrainController _driveTrainController;

		[Inject]
		void Construct(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			enabled = false;
		}

		public override void Init()
		{
			_iExcavatorAGX = _vehicleService.MainVehicle.GetComponentInVehicle<IExcavatorAGX>();
			_driveTrainController = _vehicleService.MainVehicle.GetComponentInVehicle<DriveTrainController>();
			if (_iExcavatorAGX != null && _driveTrainController != null)
			{
				enabled = true;
				_initialized = true;
			}
		}

		private IEnumerator StartCoolDownTimer()
		{
			_isCooldown = true;
			yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
			// IsInfringing stays true for the whole cooldown and clears only here.
			_isInfringing = false;
			_isCooldown = false;
		}

		public override bool IsInfringing()
		{
			return _isInfringing;
		}

		private void Update()
		{
			if (!_initialized)
			{
				return;
			}

			if (_isCooldown)
			{
				return;
			}

			// A frame below the speed limit, or with both boom and stick under their limits,
			// resets the timer. The qualifying time must therefore be continuous.
			if (_driveTrainController.GetCurrentSpeed() < SpeedLimit || (_iExcavatorAGX.BoomValue < BoomLimit && _iExcavatorAGX.StickValue < StickLimit))
			{
				_currentInfractionTime = 0f;
				return;
			}

			// Uses unscaled time, so changing Time.timeScale does not slow the count. The cooldown
			// also waits in real time.
			_currentInfractionTime += Time.unscaledDeltaTime;

			if (_currentInfractionTime >= TimeToInfractionInSeconds)
			{
				// Example: at 60 fps, 300 qualifying frames reach 5 seconds. The timer then resets
				// and the cooldown starts on the same frame the event fires.
				_currentInfractionTime = 0f;
				_isInfringing = true;
				FireInfractionEvent();
				StartCoroutine(StartCoolDownTimer());
			}
		}

		public override void Dispose()
		{
			StopAllCoroutines();
			base.Dispose();
		}
	}
}
