/*
 * Drives the forklift's five hydraulic joints. Each OnUpdate turns a normalized command per joint
 * into a target speed, scaled by that joint's speed setting and by a pump factor that grows with
 * engine rpm. A joint without an active command is locked where it stands. Until
 * InjectDependencies supplies the engine, the pump factor is 0, so joints only hold. The side lock
 * and the global lock gate commands, and SetForkSeparation sets the fork-opening joint's lock
 * position directly.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
	public class ForkliftController : BaseVehicleComponent, ILifter
	{
		public Constraint LiftPrismatic;
		public Constraint TiltHinge;
		public Constraint SideShiftPrismatic;
		public Constraint ForwardShiftPrismatic;
		public Constraint OpenForkPrismatic;

		/// <summary>
		/// These speeds apply at idle rpm; the pump factor multiplies them when the engine revs
		/// higher.
		/// </summary>
		[Tooltip("Lift speed (m/s) at idle with the lever fully pushed")]
		public float LiftSpeed = 0.3f;
		[Tooltip("Tilt speed (rad/s) at idle")]
		public float TiltSpeed = 0.1f;
		[Tooltip("Side and forward shift speed (m/s) at idle")]
		public float ShiftSpeed = 0.1f;
		[Tooltip("Fork separations (m) that SetForkSeparation chooses from")]
		public float[] ForkSeparations = { 0.3f, 0.5f, 0.7f };

		private IEngine engine;
		private bool sideLocked;
		/// <summary>
		/// When set, it makes Active false for all five joints, so the next OnUpdate locks each one
		/// in place.
		/// </summary>
		private bool allLocked;

		public float NormalizedLifterSpeedCmd { get; set; }
		public float NormalizedTiltSpeedCmd { get; set; }
		public float NormalizedSideSpeedCmd { get; set; }
		public float NormalizedShiftSpeedCmd { get; set; }
		public float NormalizedOpenForkSpeedCmd { get; set; }
		/// <summary>
		/// Multiplies the pump factor; a value of 0 or less makes every joint inactive.
		/// </summary>
		public float HydraulicEffectiveness { get; set; } = 1f;

		public float LiftValue => Position(LiftPrismatic);
		public float NormalizedLiftValue
		{
			get
			{
				if (LiftPrismatic == null) return 0f;
				// InverseLerp clamps the result to 0..1. A range of 0 to 3 with lift 1.5 gives
				// 0.5.
				var range = LiftPrismatic.GetController<RangeController>().Range;
				return Mathf.InverseLerp(range.Min, range.Max, LiftValue);
			}
		}
		/// <summary>
		/// Measured against the idle speed setting, so it can exceed 1. At twice the idle rpm with
		/// a full lever, the speed is 0.6 and this gives 2.
		/// </summary>
		public float NormalizedLiftSpeed => LiftPrismatic != null && LiftSpeed > 0f ? LiftPrismatic.GetCurrentSpeed() / LiftSpeed : 0f;
		/// <summary>
		/// GetCurrentAngle gives radians for the hinge, so it is converted to degrees; on a
		/// prismatic joint it gives the distance along it.
		/// </summary>
		public float TiltValue => Position(TiltHinge) * Mathf.Rad2Deg;
		public float SideShiftValue => Position(SideShiftPrismatic);
		public float ForwardShiftValue => Position(ForwardShiftPrismatic);
		public float MassLoaded { get; private set; }

		/// <summary>
		/// Each flag uses the same test as Move, so it is true exactly when OnUpdate drives that
		/// joint. IsMoving leaves out the fork-opening joint.
		/// </summary>
		public bool IsLiftActive => Active(LiftPrismatic, NormalizedLifterSpeedCmd, true);
		public bool IsTiltActive => Active(TiltHinge, NormalizedTiltSpeedCmd, true);
		public bool IsSideActive => Active(SideShiftPrismatic, NormalizedSideSpeedCmd, !sideLocked);
		public bool IsShiftActive => Active(ForwardShiftPrismatic, NormalizedShiftSpeedCmd, true);
		public bool IsMoving => IsLiftActive || IsTiltActive || IsSideActive || IsShiftActive;
		/// <summary>
		/// Based on measured joint speed above 0.001, so it also reports motion the command did not
		/// cause.
		/// </summary>
		public bool IsLifting => LiftPrismatic != null && Mathf.Abs(LiftPrismatic.GetCurrentSpeed()) > 1e-3f;
		/// <summary>
		/// A missing lift joint counts as on the ground; otherwise the fork must be within 1% of
		/// the lower end of the range.
		/// </summary>
		public bool IsTouchingGround => LiftPrismatic == null || NormalizedLiftValue <= 0.01f;

		public override void InjectDependencies(IContainer container)
		{
			engine = container.GetVehicleComponent<IEngine>();
		}

		/// <summary>
		/// Each joint is handled on its own. Fork opening shares ShiftSpeed with the shift joints.
		/// </summary>
		public override void OnUpdate()
		{
			Move(LiftPrismatic, NormalizedLifterSpeedCmd, LiftSpeed, true);
			Move(TiltHinge, NormalizedTiltSpeedCmd, TiltSpeed, true);
			Move(SideShiftPrismatic, NormalizedSideSpeedCmd, ShiftSpeed, !sideLocked);
			Move(ForwardShiftPrismatic, NormalizedShiftSpeedCmd, ShiftSpeed, true);
			Move(OpenForkPrismatic, NormalizedOpenForkSpeedCmd, ShiftSpeed, true);
		}

		public void SetForkSeparation(int _index)
		{
			// Does nothing without the joint or with an empty separation list.
			if (OpenForkPrismatic == null || ForkSeparations.Length == 0) return;
			var hold = OpenForkPrismatic.GetController<LockController>();
			// The index is clamped, so with the defaults -1 gives 0.3 and 5 gives 0.7.
			hold.Position = ForkSeparations[Mathf.Clamp(_index, 0, ForkSeparations.Length - 1)];
			// While the open-fork command stays 0, Move leaves an enabled lock untouched, so this
			// position holds. A nonzero command releases it, and when the command returns to 0 the
			// joint relocks at wherever it then is.
			hold.Enable = true;
		}

		public void SetSideLocked(bool b)
		{
			sideLocked = b;
		}

		public void LockAnyMovement(bool islocked)
		{
			allLocked = islocked;
		}

		// The hydraulic pump turns with the engine: faster as the engine revs above idle
		private float PumpFactor => engine != null && engine.IsWorking() && engine.IdleRpm > 0f
			? HydraulicEffectiveness * Mathf.Max(1f, engine.Rpm() / engine.IdleRpm) : 0f;

		private bool Active(Constraint joint, float command, bool allowed)
		{
			// The joint must exist, be allowed, not be globally locked, have a nonzero command and
			// have the pump turning.
			return joint != null && allowed && !allLocked && command != 0f && PumpFactor > 0f;
		}

		private void Move(Constraint joint, float command, float speed, bool allowed)
		{
			if (joint == null) return;
			var target = joint.GetController<TargetSpeedController>();
			var hold = joint.GetController<LockController>();
			if (Active(joint, command, allowed))
			{
				// The lock is released before speed control starts so that it does not hold the
				// joint against the motor.
				hold.Enable = false;
				target.Enable = true;
				// The command is clamped to -1..1 and scaled. With a full lever at 1600 rpm and
				// 800 idle, the lift target is 1 × 0.3 × 2 = 0.6; below idle, Max keeps the factor
				// at 1.
				target.Speed = Mathf.Clamp(command, -1f, 1f) * speed * PumpFactor;
			}
			else if (!hold.Enable)
			{
				// This runs only on the first inactive frame, because the lock is still off then.
				// It takes the current position once, so later frames do not move the hold point.
				target.Speed = 0f;
				hold.Position = joint.GetCurrentAngle();
				hold.Enable = true;
			}
		}

		private static float Position(Constraint joint)
		{
			// A missing joint reads as 0.
			return joint != null ? joint.GetCurrentAngle() : 0f;
		}
	}
}
