/*
 * Steers a single wheel by setting the target angle of the LockController on one constraint from
 * the normalized steer input, and reports its state in ToString.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using System.Text;

namespace VehicleDynamics.AGX
{
	public class SteerSingleWheelAGX: BaseVehicleComponent, ISteer
	{
	
		public Constraint constraintDirection;
		public float MaxTurnDegrees = 90.0f;
		public float turnFactor = 1.0f;

		private Constraint consAngleLeftWheel;
	
		private LockController wheelLockController;

		StringBuilder _sb = new StringBuilder();

		private float _appliedSteer;


		#region ISteer interface

		public float NormalizedSteer { get; set; }
		public float Effectiveness { get; set; }
		public float CurrentSteer { get { return 0; } }

		#endregion

		public override void Init()
        {
			wheelLockController = constraintDirection.GetComponent<LockController>();
			wheelLockController.GetInitialized<LockController>();
			
			Effectiveness = 1.0f;

		}

		public override void OnUpdate()
		{
			

			// Only an Effectiveness of exactly 1 updates the target; otherwise the last target is
			// kept.
			if(Effectiveness==1.0f)
            {
				_appliedSteer = NormalizedSteer;
				
				// The target is steer × turnFactor × MaxTurnDegrees in radians. For example, a
				// steer of -0.5 with factor 1 and 90° gives about -0.785 rad, and a zero input
				// sets 0 directly.
				if (_appliedSteer != 0)
				{
					wheelLockController.Position = _appliedSteer * turnFactor * (float)agx.agxSWIG.degreesToRadians(MaxTurnDegrees);   
				}				
				else
				{
				    wheelLockController.Position = 0.0f;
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
			_sb.Append(string.Format("Wheel  -> Position [{0:F3}]\n", wheelLockController.Position));
			return _sb.ToString();
		}
	}
}
