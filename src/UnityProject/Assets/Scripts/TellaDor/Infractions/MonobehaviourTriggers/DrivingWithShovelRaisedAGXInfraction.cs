/*
 * Fires an infraction when a wheel loader drives at or above Speed, with its boom at or above
 * BoomHeightLimit, for TimeToInfractionInSeconds of continuous unscaled time. It then pauses
 * checks for a realtime cooldown. Init enables the component without checking its two lookups, so
 * Update assumes both the wheel loader and the drive train were found.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class DrivingWithShovelRaisedAGXInfraction : InfractionMonobehaviour
	{
		/// <summary>
		/// Has no initializer, so it is zero unless set in the inspector.
		/// </summary>
		public float CooldownTimeInSeconds;

		public float TimeToInfractionInSeconds = 5f;
		public float Speed = 5f;
		public float BoomHeightLimit = 10f;

		private float _currentInfractionTime;
		private bool _isCooldown = false;
		private bool _isInfringing;
		private IVehicleService _vehicleService;
		private IWheelLoaderAGX _IWheelLoaderAGX;
		private DriveTrainController _driveTrainController;

		[Inject]
		void Construct(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			enabled = false;
		}

		public override void Init()
		{
			_IWheelLoaderAGX = _vehicleService.MainVehicle.GetComponentInVehicle<IWheelLoaderAGX>();
			_driveTrainController = _vehicleService.MainVehicle.GetComponentInVehicle<DriveTrainController>();
			enabled = true;
			_initialized = true;
		}

		private IEnumerator StartCoolDownTimer()
		{
			_isCooldown = true;
			yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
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

			// Either a lowered boom or a slow speed resets the accumulated time.
			if (_IWheelLoaderAGX.BoomValue < BoomHeightLimit || _driveTrainController.GetCurrentSpeed() < Speed)
			{
				_currentInfractionTime = 0f;
				return;
			}

			// Unscaled time keeps counting even when Time.timeScale changes.
			_currentInfractionTime += Time.unscaledDeltaTime;

			if (_currentInfractionTime >= TimeToInfractionInSeconds)
			{
				// Example: with the default of 5 seconds at 50 fps, the 250th consecutive
				// qualifying frame fires the event and starts the cooldown.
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
