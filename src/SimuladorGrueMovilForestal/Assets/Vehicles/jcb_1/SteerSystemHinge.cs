/*
 * Steers an articulated machine through one hinge: a lock controller holds the hinge at steer
 * times steerMod, and a target-speed controller takes over after a reset. Steering acts only while
 * the drive train reports working, the hydraulics are not locked and Effectiveness is 1. It also
 * waits until the input first leaves a 0.4 dead zone. Controller references come from
 * InitializeConstraintsReferences, and the damping value from configuration.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using TellaDor.Configuration;
using Zenject;


namespace VehicleDynamics.AGX
{
	public class SteerSingleHingeAGX : MachineryAGXController, ISteer
	{
		public Constraint SteerHinge;
		public float steerMod = 1.0f;
		private AGXUnity.TargetSpeedController _steerSpeedController;
		private AGXUnity.LockController _steerLockController;
		private AGXUnity.RangeController _steerRangeController;
		private float _appliedSteer;	
		private WheelLoaderXEController _wheelLoaderController;
		private DriveTrainController _driveTrainController;

		private float _steeringDamping;

		private const float INITIAL_DEADZONE_THRESHOLD = 0.4f;
		private bool _initialized;

		#region ISteer interface

		public float NormalizedSteer { get; set; }

		public float Effectiveness { get; set; }

		public float CurrentSteer
		{
			get
			{
				return GetNormalizedCurrentSteer();
			}
		}

		#endregion

		[Inject]
		private void Resolve(IConfiguration configuration)
		{
			_steeringDamping = float.Parse(configuration.GetValue("Configuration_Steering_Damping"));
		}

		protected override void Start()
        {
			base.Start();
			// In test scenes the two controllers are looked up on this GameObject instead of
			// coming from the container.
			if (isTestScene)
            {
				_wheelLoaderController = GetComponent<WheelLoaderXEController>();
				_driveTrainController = GetComponent<DriveTrainController>();
            }
        }

		public override void Init()
        {
			base.Init();

			Effectiveness = 1.0f;

			// _steerLockController is assigned only in InitializeConstraintsReferences, and only
			// when SteerHinge is set, so that method must have run before this line.
			_steerLockController.Damping = _steeringDamping;
        }

        public override void InjectDependencies(IContainer container)
        {
			_wheelLoaderController = container.GetVehicleComponent<WheelLoaderXEController>();
			_driveTrainController = container.GetVehicleComponent<DriveTrainController>();
		}

        public override void OnUpdate()
		{
			if(_driveTrainController.IsWorking() && !_wheelLoaderController.IsHydraulicLocked() && Effectiveness == 1.0f)
            {

				// Example: inputs of 0.1 and then 0.3 are ignored and leave the hinge untouched.
				// The first input of 0.45 or -0.45 sets _initialized, after which every value,
				// including 0, is applied.
				if (!_initialized)
				{
					if(Mathf.Abs(NormalizedSteer) < INITIAL_DEADZONE_THRESHOLD)
                    {
						//Beware!, by design this is set to true once the "steering joystick" had been displaced from 0 value with a module of 
						//INITIAL_DEADZONE_THRESHOLD at least. This is crucial for block functionality initializing.
						return;
                    }
					else
                    {
						_initialized = true;
					}
				}

				_appliedSteer = NormalizedSteer;
			
				// A zero input leaves the enable states unchanged, so after a reset the speed
				// controller stays in charge until the stick moves.
				if (_appliedSteer != 0)
				{
					_steerSpeedController.Enable = false;
					_steerLockController.Enable = true;				
				}
			
				_steerLockController.Position = _appliedSteer * steerMod;
			}
		}

		private float GetNormalizedCurrentSteer()
        {
			// Reads the lock target, not the measured hinge angle, and passes -steerMod..steerMod
			// as the input range and 0..1 as the output range.
			return MathUtils.Scale(_steerLockController.Position, -steerMod, steerMod, 0.0f, 1.0f);
		}

		protected override void InitializeConstraintsReferences()
        {

			if (SteerHinge)
            {
				_steerSpeedController = GetTargetSpeedController(SteerHinge);
				_steerLockController = GetLockController(SteerHinge);
				_steerLockController.GetInitialized<LockController>();
				_steerLockController.Enable = true;
				_steerRangeController = SteerHinge.GetController<AGXUnity.RangeController>();
			}
		}

		protected override void ControllerConstraintsReset()
		{
			// Hands the hinge back to the speed controller with LockAtZeroSpeed off. The lock is
			// zeroed and disabled until OnUpdate next receives a non-zero steer.
			if (SteerHinge)
			{
				_steerSpeedController.Enable = true;
				_steerSpeedController.LockAtZeroSpeed = false;

				_steerLockController.Position = 0.0f;
				_steerLockController.Enable = false;


				_steerSpeedController.Enable = true;
			}
		}
	}
}
