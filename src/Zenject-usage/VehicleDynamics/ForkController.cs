/*
 * Moves the fork's transforms on each update from four lever inputs. While Moves holds for a
 * lever, its value changes by its speed times the frame time, in the lever's direction, and is
 * clamped to its range. Each transform is then set from the rest pose captured in Init. Moves
 * needs the injected engine to be working, so Init and InjectDependencies must run before
 * OnUpdate.
 */
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The fork of a lift truck: its levers lift the carriage up the mast, tilt it and shift it sideways (and forward,
    // on a reach truck), at the hydraulics' speeds while the engine runs; the transforms follow the values
    public class ForkController : BaseVehicleComponent, IFork
    {
        public Transform sideShifter;
        public Transform lifter;
        public Transform tilter;
        public Transform forwardShifter;
        public Transform visual;
        public ForkPalletController palletController;

        /// <summary>
        /// Ranges: lift runs from 0 to maxLift metres (LiftInCm multiplies by 100), and tilt from
        /// -maxTilt to maxTilt degrees. Side shift runs from 0 to maxSideShift. maxForwardShift
        /// defaults to zero, which keeps forward shift still.
        /// </summary>
        public float maxLift = 3f;
        public float maxTilt = 10f;
        public float maxSideShift = 0.2f;
        public float maxForwardShift;
        public float liftSpeed = 0.3f;
        public float tiltSpeed = 5f;
        public float shiftSpeed = 0.1f;

        /// <summary>
        /// A lever within ±0.05 of centre counts as centred and moves nothing.
        /// </summary>
        const float DeadZone = 0.05f;

        private IEngine engine;
        private float liftInput, tiltInput, sideShiftInput, forwardShiftInput;
        private Vector3 sideRest, liftRest, forwardRest;
        private Quaternion tiltRest;

        public event Action OnOutOfFrustum;

        public float LiftInCm => Lift * 100f;
        public float Lift { get; private set; }
        public float Tilt { get; private set; }
        public float SideShift { get; private set; }
        public float ForwardShift { get; private set; }
        public bool IsLifting => Moves(liftInput, Lift, maxLift);
        // the mast tilts as far forward (negative) as back
        public bool IsTitling => Moves(tiltInput, Tilt + maxTilt, 2f * maxTilt);
        public bool IsSideShifting => Moves(sideShiftInput, SideShift, maxSideShift);
        public bool IsForwardShifting => Moves(forwardShiftInput, ForwardShift, maxForwardShift);
        public bool TinesLights { get; private set; }

        public override void Init()
        {
            // Starts the side shifter centred. With maxSideShift 0.2 the value is 0.1, which maps
            // to no offset from the rest position.
            SideShift = maxSideShift / 2f;
            sideRest = sideShifter.localPosition;
            liftRest = lifter.localPosition;
            tiltRest = tilter.localRotation;
            forwardRest = forwardShifter.localPosition;
        }

        public override void InjectDependencies(IContainer container)
        {
            engine = container.GetVehicleComponent<IEngine>();
        }

        public override void OnUpdate()
        {
            float dt = Time.deltaTime;
            // Only the lever's sign is used, not how far it is pushed. At liftSpeed 0.3, a 0.02 s
            // frame adds 0.006 m whether the input is 0.1 or 1.
            if (IsLifting) Lift = Mathf.Clamp(Lift + Mathf.Sign(liftInput) * liftSpeed * dt, 0f, maxLift);
            if (IsTitling) Tilt = Mathf.Clamp(Tilt + Mathf.Sign(tiltInput) * tiltSpeed * dt, -maxTilt, maxTilt);
            if (IsSideShifting) SideShift = Mathf.Clamp(SideShift + Mathf.Sign(sideShiftInput) * shiftSpeed * dt, 0f, maxSideShift);
            if (IsForwardShifting) ForwardShift = Mathf.Clamp(ForwardShift + Mathf.Sign(forwardShiftInput) * shiftSpeed * dt, 0f, maxForwardShift);
            // Side shift is stored from 0 to max but placed around the rest position. A value of 0
            // gives -max/2, and max gives +max/2.
            sideShifter.localPosition = sideRest + Vector3.right * (SideShift - maxSideShift / 2f);
            lifter.localPosition = liftRest + Vector3.up * Lift;
            // The tilt is applied after the rest rotation, so it turns about the tilter's own X
            // axis, with the sign inverted.
            tilter.localRotation = tiltRest * Quaternion.Euler(-Tilt, 0f, 0f);
            forwardShifter.localPosition = forwardRest + Vector3.forward * ForwardShift;
        }

        // The lever is off its middle and its part not yet at that end, with the hydraulics' pump running
        bool Moves(float input, float value, float max) =>
            engine != null && engine.IsWorking() && ((input > DeadZone && value < max) || (input < -DeadZone && value > 0f));

        public bool IsMoving() => IsLifting || IsTitling || IsSideShifting || IsForwardShifting;

        public Movement GetMovement()
        {
            // Reports the first active motion, checking lift first and then tilt. Otherwise it
            // returns a side direction from the input's sign, which is R even when nothing moves.
            // Forward shift is never reported.
            if (IsLifting) return liftInput > 0f ? Movement.UP : Movement.DOWN;
            if (IsTitling) return tiltInput > 0f ? Movement.PITCH_UP : Movement.PITCH_DOWN;
            return sideShiftInput < 0f ? Movement.L : Movement.R;
        }

        public void SetLiftInput(float liftInput) => this.liftInput = liftInput;

        public void SetTiltInput(float tiltInput) => this.tiltInput = tiltInput;

        public void SetSideShifter(float sideShifterInput) => sideShiftInput = sideShifterInput;

        public void SetForwardShifter(float forwardShifterInput) => forwardShiftInput = forwardShifterInput;

        public void SetTinesPoint(bool tinesPointsInput) => TinesLights = tinesPointsInput;

        public Transform GetVisual() => visual;

        public Transform GetFork() => sideShifter;

        public ForkPalletController GetPalletController() => palletController;

        public void SetModelTransform(Vector3 pos, Quaternion rot, Transform t)
        {
            // Passing false keeps the visual's local values while reparenting, and the next lines
            // then override its local position and rotation.
            visual.SetParent(t, false);
            visual.localPosition = pos;
            visual.localRotation = rot;
        }
    }
}
