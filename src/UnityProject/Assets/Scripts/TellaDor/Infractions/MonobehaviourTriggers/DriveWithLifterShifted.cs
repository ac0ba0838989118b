/*
 * Each frame, marks an infraction when the lifter's forward shift is above zero while the
 * vehicle's speed in km/h exceeds speedLimit. That boolean is passed into a FilteredSignalEdge
 * whose OnHigh fires the infraction. The component is disabled at injection and enabled by Init
 * once the lifter and rigidbody have been fetched.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class DriveWithLifterShifted : InfractionMonobehaviour
	{
		[SerializeField]
		private float speedLimit = 4f;
		private IVehicleService vehicleService;
		private AlgoryxVehicleRigidbody algoryxVehicleRigidBody;
		private FilteredSignalEdge flankedInfraction;
		private ILifter lifter;

		[SerializeField]
		public float speed;
		[SerializeField]
		private bool isShifted;
		bool infraction = false;

		[Inject]
		private void Inject(IVehicleService vehicleService)
		{
			this.vehicleService = vehicleService;

			enabled = false;
		}

		public override void Init()
		{
			lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
			algoryxVehicleRigidBody = (AlgoryxVehicleRigidbody)vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();

			flankedInfraction = new FilteredSignalEdge(1f, 1f);
			flankedInfraction.OnHigh += Infraction;

			enabled = true;

			_initialized = true;
		}

		private void Infraction()
		{
			FireInfractionEvent();
		}

		private void Update()
		{
			if (!_initialized)
			{
				return;
			}

			speed = algoryxVehicleRigidBody.SpeedInKilometersPerHour();
			// Any positive shift counts; zero or a negative value does not.
			isShifted = lifter.ForwardShiftValue > 0;

			// Example: a shift of 0.1 at 5 km/h gives true. At exactly 4 km/h, the default limit,
			// it gives false.
			infraction = isShifted && speed > speedLimit;

			flankedInfraction.Update(infraction);
		}

		public override bool IsInfringing()
		{
			// False until Init has created the edge.
			return flankedInfraction != null && flankedInfraction.RawSignal;
		}

		public override void Dispose()
		{
			if (_initialized)
			{
				// The edge only exists after Init, hence the guard.
				flankedInfraction.OnHigh -= Infraction;
			}

			base.Dispose();
		}
	}
}
