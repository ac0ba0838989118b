/*
 * Brakes one axle by turning the lock controller on its constraint into a torque-limited hold.
 * Init configures the controller; each doBrake call either locks the axle at its current angle,
 * within a force range taken from SimpleBrake, or releases the lock.
 */
using AGXUnity;
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
	[Serializable]
	public class BrakeAGX 
	{	
		[SerializeField]
		public Constraint goBrakeAxle;

		[Tooltip("Max torque in N*m")]
		[SerializeField]
		private int _maxBrakeTorqueConfig = 1000;

		[Tooltip("Multiplier to control the brake distribution")]
		public float BrakeDistribution = 1;

		private agx.Hinge brakeAxe;
		private AGXUnity.LockController axleLockController;
		private AGXUnity.RangeReal brakeRange;


		private SimpleBrake m_brake = new SimpleBrake();

		/// <summary>
		/// The setter keeps the SimpleBrake copy in sync. Init copies the value again because an
		/// inspector-set serialized field never goes through this setter.
		/// </summary>
		public int MaxBrakeTorqueConfig 
		{
			get { return _maxBrakeTorqueConfig; }
			set 
			{
				_maxBrakeTorqueConfig = value;
				m_brake.maxBrakeTorqueConfig = value;
			}
		}

		public void Init()
	    {
			m_brake.maxBrakeTorqueConfig = MaxBrakeTorqueConfig;

			goBrakeAxle.GetInitialized<Constraint>();
			axleLockController = goBrakeAxle.GetController<AGXUnity.LockController>();
			axleLockController.Compliance = 1E-12f;
			brakeRange = new AGXUnity.RangeReal(0, 0);
		}

		public void doBrake(float _NormalizedAppliedBrake)
		{
			if (_NormalizedAppliedBrake > 0)
			{
				float amount = m_brake.doBrake(_NormalizedAppliedBrake * BrakeDistribution);
				// The range is symmetric, so an amount of 500 gives -500..500 as the limit on what
				// the lock may use to hold the axle.
				brakeRange.Min = -amount;
				brakeRange.Max = amount;
				ApplyBrake();
			}
			else
			{
				ReleaseBrake();
			}
		}


		private void ApplyBrake()
		{
			axleLockController.Enable = true;
			axleLockController.ForceRange = brakeRange;
			// The target is re-read from the axle's current angle on every call. The lock
			// therefore resists further rotation from where the axle is now, rather than pulling
			// it back.
			axleLockController.Position = goBrakeAxle.GetCurrentAngle();
		}

		private void ReleaseBrake()
		{     
			axleLockController.Enable = false;
		}

	}
}
