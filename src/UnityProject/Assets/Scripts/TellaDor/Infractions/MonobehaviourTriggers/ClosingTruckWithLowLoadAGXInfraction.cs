/*
 * Raises an infraction each time the shovel cycle's OnDumperClose reports a percentage below 0.8.
 * Init subscribes only if the main vehicle has a shovel cycle component; otherwise the component
 * stays disabled.
 */
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class ClosingTruckWithLowLoadAGXInfraction : InfractionMonobehaviour
	{
		private bool _isInfringing = false;
		private IVehicleService _vehicleService;
		private ShovelCycleComponent _shovelCycle;

		[Inject]
		void Resolve(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			enabled = false;
		}

		public override void Init()
		{
			// A direct cast, so an IShovelCycle of another type throws here.
			_shovelCycle = (ShovelCycleComponent)_vehicleService.MainVehicle.GetComponentInVehicle<IShovelCycle>();
			if (_shovelCycle != null)
			{
				_shovelCycle.OnDumperClose += OnDumperClose;
				
				enabled = true;
				_initialized = true;
			}
		}

		private void OnDumperClose(float percentage)
		{
			if (percentage < 0.8)
			{
				// _isInfringing is true only for the duration of FireInfractionEvent, so
				// IsInfringing reads true only to code that queries it during that call.
				_isInfringing = true;
				FireInfractionEvent();
				_isInfringing = false;
			}
		}

		public override bool IsInfringing()
		{
			return _isInfringing;
		}

		public override void Dispose()
		{
			if (_shovelCycle != null)
			{
				_shovelCycle.OnDumperClose -= OnDumperClose;
			}
			StopAllCoroutines();
			base.Dispose();
		}
	}
}
