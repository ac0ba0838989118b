/*
 * Flags an excavator whose cargo load changes while its swing angle lies in a band centred on 180
 * degrees. Init turns TotalInfractionAngle into left and right bounds and subscribes to every
 * cargo container's OnCargoVariation. Each variation normalises the raw swing into the range 0 to
 * 360. The infraction fires at most once per load, because _isInfringing latches until the cargo
 * starts from or drops to zero. The component stays disabled and uninitialised unless the vehicle
 * has an excavator and at least one container.
 */
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.ComponentBasedModel;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class BadCabPositioningDuringOperationAGXInfraction : InfractionMonobehaviour
	{
		[SerializeField]
		public float TotalInfractionAngle = 90f;

		private bool _isInfringing = false;
		private IVehicleService _vehicleService;
		private VehicleCargoContainer[] vehicleContainers;

		private IExcavatorAGX iExcavatorAGX;

		private float leftInfractionAngle;
		private float rightInfractionAngle;

		[Inject]
		void Resolve(IVehicleService vehicleService)
		{
			enabled = false;
			_initialized = false;
			_vehicleService = vehicleService;
		}

		public override void Init()
		{
			var totalAngle = Mathf.Clamp(TotalInfractionAngle, 0f, 360f);
			
			// Example: an angle of 90 gives bounds of 135 and 225. An angle of 360 gives 0 and
			// 360.
			leftInfractionAngle = 180 - totalAngle / 2;
			rightInfractionAngle = 180 + totalAngle / 2;

			vehicleContainers = _vehicleService.MainVehicle.GetComponentsInVehicle<VehicleCargoContainer>();
			iExcavatorAGX = _vehicleService.MainVehicle.GetComponentInVehicle<IExcavatorAGX>();

			if (iExcavatorAGX == null || vehicleContainers == null || vehicleContainers.Length == 0)
			{
				return;
			}

			foreach (var container in vehicleContainers)
			{
				container.OnCargoVariation += OnShovelCargoVariation;
			}

			enabled = true;
			_initialized = true;
		}

		private void OnShovelCargoVariation(float prevCargo, float newCargo, float maxCargo)
		{
			// A variation that starts from empty begins a new load, so the latch is cleared before
			// the zone test.
			if (prevCargo == 0f)
			{
				_isInfringing = false;
			}

			if (!_isInfringing && IsInfractionZone(GetCurrentSwingValue()))
			{
				_isInfringing = true;
				FireInfractionEvent();
			}

			// Emptying also clears the latch, but only after the zone test for this same
			// variation.
			if (newCargo == 0)
			{
				_isInfringing = false;
			}
		}

		private float GetCurrentSwingValue()
		{
			// C#'s % keeps the dividend's sign, so -90 stays -90 here and becomes 270 on the next
			// line. A value of 450 gives 90.
			var swing = iExcavatorAGX.RawSwingValue % 360;
			swing = swing < 0f ? 360f + swing : swing;
			return swing;
		}

		private bool IsInfractionZone(float currentSwing)
		{
			// The bounds are strict, so a swing exactly on either bound is outside the zone.
			if (currentSwing > leftInfractionAngle && currentSwing < rightInfractionAngle)
			{
				return true;
			}
			return false;
		}

		public override bool IsInfringing()
		{
			return _isInfringing;
		}

		public override void Dispose()
		{
			if (ObjectUtil.IsNotNull(vehicleContainers))
			{
				foreach (var container in vehicleContainers)
				{
					container.OnCargoVariation -= OnShovelCargoVariation;
				}
			}
			
			StopAllCoroutines();
			base.Dispose();
		}
	}
}
