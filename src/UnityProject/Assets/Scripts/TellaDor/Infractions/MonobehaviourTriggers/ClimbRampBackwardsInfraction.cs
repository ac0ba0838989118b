/*
 * Every frame, samples the main vehicle's speed, powertrain output rpm, inclinometer pitch and
 * lifter load. It marks an infraction when a loaded vehicle moves faster than speedLimit, on a
 * pitch below pitchLimit, with rpm that is not positive. That boolean goes into a
 * FilteredSignalEdge built with values 1 and 1, whose OnHigh calls FireInfractionEvent. Injection
 * disables the component, so Update stays idle until Init has fetched the components and enabled
 * it.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;
using VehicleDynamics.Input;

namespace TellaDor.Services.Infraction
{
	public class ClimbRampBackwardsInfraction : InfractionMonobehaviour
	{
		[SerializeField]
		private float pitchLimit = -5f;
		[SerializeField]
		private float speedLimit = 1f;
		[SerializeField]
		private float massThreshold = 25f;

		private IVehicleService vehicleService;
		private VehicleDynamics.Components.AlgoryxVehicleRigidbody algoryxVehicleRigidBody;
		private FilteredSignalEdge flankedInclination;
		private IInclinometer inclinometer;
		private IAGXSimplePowrTrainManager powerTrain;
		private ILifter lifter;

		public float pitch;
		public float speed;
		public bool movingForward;
		[SerializeField]
		private bool hasCargo = false;
		private bool infraction = false;

		[Inject]
		private void Inject(IVehicleService vehicleService)
		{
			this.vehicleService = vehicleService;

			enabled = false;
		}

		public override void Init()
		{
			inclinometer = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IInclinometer>();
			powerTrain = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IAGXSimplePowrTrainManager>();
			lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
			algoryxVehicleRigidBody = (VehicleDynamics.Components.AlgoryxVehicleRigidbody)vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();

			flankedInclination = new FilteredSignalEdge(1f, 1f);
			flankedInclination.OnHigh += OnInclination;

			enabled = true;

			_initialized = true;
		}

		private void OnInclination()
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
			// Any rpm of zero or below counts as not moving forward.
			movingForward = powerTrain.outputRpm > 0 ? true : false;
			pitch = inclinometer.Pitching;
			hasCargo = lifter.MassLoaded > massThreshold;

			// Example with the defaults: mass 30, pitch -8, speed 2 km/h and rpm -100 gives true.
			// Any one of mass 25, pitch -5, speed 1 or rpm 10 makes it false, because every
			// comparison is strict.
			infraction = hasCargo && pitch < pitchLimit && speed > speedLimit && !movingForward;

			flankedInclination.Update(infraction);
		}

		public override bool IsInfringing()
		{
			// False until Init has created the edge.
			return flankedInclination != null && flankedInclination.RawSignal;
		}

		public override void Dispose()
		{
			// flankedInclination is null before Init, hence the guard.
			if (_initialized)
			{
				flankedInclination.OnHigh -= OnInclination;
			}

			base.Dispose();
		}
	}
}
