/*
 * Steers two wheels through lock-controller targets, using the second LockController on each wheel
 * constraint and applying a damping value read from configuration. The maximum wheel angles are
 * fixed once in Init.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using TellaDor.Configuration;
using Zenject;


namespace VehicleDynamics.AGX
{
	public class SteerCilindricalJointAGX: BaseVehicleComponent, ISteer
	{

		public Constraint angleLeftWheels;
		public Constraint angleRightWheels;
		public AckermanAngle ackerman;

		private Constraint consAngleLeftWheel;
		private Constraint consAngleRightWheel;

		private LockController leftWheelLockController;
		private LockController rightWheelLockController;

		private float _appliedSteer;
		
		private float maxRadIntWheel = 1.0f;
		private float maxRadExtWheel = 1.0f;

		public float MaxTurnDegrees = 60.0f;

		private float _steeringDamping;

		#region ISteer interface

		public float NormalizedSteer { get; set; }
		public float Effectiveness { get; set; }
		public float CurrentSteer { get { return 0; } }

		#endregion

		[Inject]
		private void Resolve(IConfiguration configuration)
		{
			// float.Parse follows the current culture and throws on non-numeric text. Init reads
			// the result, so this injection must happen before Init, or the damping stays 0.
			_steeringDamping = float.Parse(configuration.GetValue("Configuration_Steering_Damping"));
		}

        public override void Init()
		{
			consAngleLeftWheel = angleLeftWheels.GetComponent<Constraint>();
			consAngleRightWheel = angleRightWheels.GetComponent<Constraint>();


			// Index 1 needs at least two LockController components on each constraint's GameObject
			// and takes the second in GetComponents order.
			leftWheelLockController = consAngleLeftWheel.GetComponents<LockController>()[1];
			rightWheelLockController = consAngleRightWheel.GetComponents<LockController>()[1];

			leftWheelLockController.GetInitialized<LockController>();
			rightWheelLockController.GetInitialized<LockController>();

			leftWheelLockController.Damping = _steeringDamping;
			rightWheelLockController.Damping = _steeringDamping;

			// Because the limits are set only here, later changes to the AckermanAngle or to
			// MaxTurnDegrees are ignored until Init runs again.
			if (ackerman != null)
            {
				maxRadIntWheel = ackerman.maxRadIntWheel;
				maxRadExtWheel = ackerman.maxRadExtWheel;

			}
			else
			{
				maxRadIntWheel = (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);
				maxRadExtWheel = (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);
			}
			

			Effectiveness = 1.0f;
		}

		public override void OnUpdate()
		{

			

			if(Effectiveness==1.0f)
            {
				_appliedSteer = NormalizedSteer;
				
				// Positive steer puts the inner limit on the left wheel, negative steer on the
				// right. Without Ackerman at 60°, a steer of -1 sets both targets to about -1.047
				// rad.
				if (_appliedSteer > 0)
				{
					leftWheelLockController.Position = _appliedSteer * maxRadIntWheel;   
					rightWheelLockController.Position = _appliedSteer * maxRadExtWheel;
				}
				else if (_appliedSteer < 0)
				{
					leftWheelLockController.Position = _appliedSteer * maxRadExtWheel;
					rightWheelLockController.Position = _appliedSteer * maxRadIntWheel;				
				}
				else
				{
				    leftWheelLockController.Position = 0.0f;
				    rightWheelLockController.Position = 0.0f;
				}
			}
		}

		
	}
}
