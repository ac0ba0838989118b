/*
 * Steers two wheels by setting target angles on the lock controllers of their constraints from the
 * normalized steer input in each OnUpdate. With an AckermanAngle assigned, the inner and outer
 * wheels get different maximum angles from it; otherwise both use MaxTurnDegrees. ToString dumps
 * the inputs and targets for debugging.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using System.Text;

namespace VehicleDynamics.AGX
{
	public class SteerAxleAGX: BaseVehicleComponent, ISteer
	{
		public Constraint angleLeftWheels;
		public Constraint angleRightWheels;
		public AckermanAngle ackerman;

		private Constraint consAngleLeftWheel;
		private Constraint consAngleRightWheel;

		private LockController leftWheelLockController;
		private LockController rightWheelLockController;

		StringBuilder _sb = new StringBuilder();

		private float _appliedSteer;
		private bool usesAckerman;
		private float maxRadIntWheel = 1.0f;
		private float maxRadExtWheel = 1.0f;

		public float MaxTurnDegrees = 60.0f;


		#region ISteer interface

		public float NormalizedSteer { get; set; }
		public float Effectiveness { get; set; }
		public float CurrentSteer { get { return 0; } }

		#endregion

		public override void Init()
        {
			// Takes the Constraint and its LockController from the GameObject of the assigned
			// constraint, then initializes the controller.
			consAngleLeftWheel = angleLeftWheels.GetComponent<Constraint>();
			leftWheelLockController = consAngleLeftWheel.GetComponent<LockController>();
			leftWheelLockController.GetInitialized<LockController>();

			consAngleRightWheel = angleRightWheels.GetComponent<Constraint>();
			rightWheelLockController = consAngleRightWheel.GetComponent<LockController>();
			rightWheelLockController.GetInitialized<LockController>();

			if (ackerman != null)
            {
				usesAckerman = true;
            }

			Effectiveness = 1.0f;

		}

		public override void OnUpdate()
		{
			

			// Targets change only while Effectiveness is exactly 1. Any other value leaves the
			// wheels holding their last targets.
			if(Effectiveness==1.0f)
            {
				_appliedSteer = NormalizedSteer;
				
				if (usesAckerman)
                {
					// These limits are read on every update, so changed AckermanAngle limits apply
					// on the next frame.
					maxRadIntWheel = ackerman.maxRadIntWheel;
					maxRadExtWheel = ackerman.maxRadExtWheel;

				}
                else
                {
					maxRadIntWheel = (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);
					maxRadExtWheel = (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);

				}
				
				// Positive steer puts the inner limit on the left wheel and the outer limit on the
				// right; negative steer swaps them. Example without Ackerman: 60° is about 1.047
				// rad, so a steer of 0.5 sets both targets to about 0.524 rad.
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

		public override string ToString()
		{
			_sb.Clear();
			_sb.Append("-- Steer Info ---\n");
			_sb.Append(string.Format("Normalized Steer: {0:F3}\n", NormalizedSteer));
			_sb.Append(string.Format("Effectiveness Steer: {0:F3}\n", Effectiveness));
			_sb.Append(string.Format("Applied Steer: {0:F3}\n", _appliedSteer));
			_sb.Append(string.Format("Left Wheel  -> Position [{0:F3}]\n", leftWheelLockController.Position));
			_sb.Append(string.Format("Right Wheel -> Position [{0:F3}]\n", rightWheelLockController.Position));
			return _sb.ToString();
		}
	}
}
