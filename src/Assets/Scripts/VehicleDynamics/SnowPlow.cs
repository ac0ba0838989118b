/*
 * Simulates the plough on each physics step. When blade control is on, the hydraulics have not
 * failed, a vehicle is set and its engine works, the lift and turn inputs move the blades within
 * their limits; otherwise the blades hold their position. Whatever the controls, the distance
 * moved along the plough's forward direction since the last step sets how much snow a lowered
 * blade clears. The salt spreader accumulates on every step. Animate then mirrors the state onto
 * the descriptor's parts.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    // The snow plough: while its control is on and its hydraulics work (the engine runs their pump), the lift input
    // raises and lowers the blades and the turn inputs turn each blade; in floating mode the blades ride on the ground.
    // On the ground, going forward, each blade clears the snow of its width.
    public class SnowPlow : MonoBehaviour, ISnowPlow, IVehicleReliant
    {
        [SerializeField] private SnowPlowType type = SnowPlowType.Wedge;
        [SerializeField] private float liftSpeed = 0.25f;
        [SerializeField] private float range = 0.5f;
        [SerializeField] private float turnSpeed = 20f;
        [SerializeField] private float maxTurn = 30f;
        [SerializeField] private float bladeRange = 1.4f;
        [SerializeField] private float snowHeight = 0.15f;
        [SerializeField] private float force = 5000f;
        [SerializeField] private float dragCoefficient = 0.8f;

        /// <summary>
        /// Looked up in children; without it no animation runs.
        /// </summary>
        private SnowPlowDescriptor descriptor;
        private SnowPlowBlade leftBlade;
        private SnowPlowBlade rightBlade;
        private readonly SaltSpreader saltSpreader = new SaltSpreader();
        private Vector3 lastPosition;
        private Vehicle vehicle;

        public SnowPlowType Type => type;
        public Vector3 Position => transform.position;
        public Vector3 Forward => transform.forward;
        public IBlade LeftBlade => leftBlade;
        public IBlade RightBlade => rightBlade;
        public float LiftInput { get; private set; }
        public float LiftPercentage => Lift / range;
        public float LiftSpeed => liftSpeed;
        public float Lift { get; private set; }
        public float LiftFromMinimum => Lift;
        public float Range => range;
        public bool IsInFloatingMode { get; private set; }
        public float Force => force;
        public float DragCoefficient => dragCoefficient;
        public ISaltSpreader SaltSpreader => saltSpreader;
        public bool IsHydraulicFailure { get; private set; }
        public bool BladeControlEnabled { get; private set; }
        public event Action OnChangeBladeMode;

        private void Awake()
        {
            descriptor = GetComponentInChildren<SnowPlowDescriptor>();
            // Both blades start with the same inspector limits, and ThrowingDistance is fixed at
            // 2.
            leftBlade = new SnowPlowBlade { MaxTurn = maxTurn, TurnSpeed = turnSpeed, Range = bladeRange, AffectedHeight = snowHeight, ThrowingDistance = 2f };
            rightBlade = new SnowPlowBlade { MaxTurn = maxTurn, TurnSpeed = turnSpeed, Range = bladeRange, AffectedHeight = snowHeight, ThrowingDistance = 2f };
            // Starts fully raised, so nothing is cleared until the blade is lowered.
            Lift = range;
            // Seeded here so the first step measures travel from the spawn point and not from the
            // origin.
            lastPosition = transform.position;
        }

        public void SetVehicle(Vehicle vehicle) => this.vehicle = vehicle;

        public void SetFloatingMode(bool isInFloatingMode)
        {
            IsInFloatingMode = isInFloatingMode;
        }

        public void SetSnowHeight(float height)
        {
            snowHeight = height;
            // Keeps each blade's height in step with the height used for the cleared volume below.
            leftBlade.AffectedHeight = rightBlade.AffectedHeight = height;
        }

        public void SetLiftInput(float lift)
        {
            LiftInput = lift;
        }

        public void SetTurnInput(float left, float right)
        {
            leftBlade.TurnInput = left;
            rightBlade.TurnInput = right;
        }

        public void SetHydraulicFailure(bool isFailure)
        {
            IsHydraulicFailure = isFailure;
        }

        public void EnableBladeControl(bool bladeControlEnabled)
        {
            BladeControlEnabled = bladeControlEnabled;
            OnChangeBladeMode?.Invoke();
        }

        private void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            // The engine is fetched on every step, so the vehicle must have an IEngine registered.
            if (BladeControlEnabled && !IsHydraulicFailure && vehicle != null && vehicle.GetInteriorComponent<IEngine>().IsWorking())
            {
                // Floating mode sets Lift to 0 and ignores the lift input. Otherwise, an input of
                // -1 at 0.25 per second takes a blade from 0.5 to the ground in 2 s.
                Lift = IsInFloatingMode ? 0f : Mathf.Clamp(Lift + LiftInput * liftSpeed * dt, 0f, range);
                // Each blade's turn is clamped to plus or minus maxTurn; at 20 per second, going
                // from 0 to 30 takes 1.5 s.
                foreach (var blade in new[] { leftBlade, rightBlade })
                    blade.Turn = Mathf.Clamp(blade.Turn + blade.TurnInput * turnSpeed * dt, -maxTurn, maxTurn);
            }
            // Signed travel along the plough's facing; reversing or sliding sideways gives zero or
            // less and clears nothing.
            float forward = Vector3.Dot(transform.position - lastPosition, Forward);
            lastPosition = transform.position;
            foreach (var blade in new[] { leftBlade, rightBlade })
            {
                // Clearing needs Lift at 0 and forward travel: 0.1 of travel with an area of 1.4
                // and a height of 0.15 clears 0.021.
                float cleared = Lift <= 0f && forward > 0f ? forward * blade.AffectedArea * snowHeight : 0f;
                // Guards a zero step; at a dt of 0.02 the example above is a rate of 1.05.
                blade.RemovingRate = dt > 0f ? cleared / dt : 0f;
                blade.SnowRemovedAccumulated += cleared;
            }
            // Each limit point lies AffectedArea to its side of the plough's position, along the
            // plough's right axis.
            leftBlade.LimitPosition = Position - transform.right * leftBlade.AffectedArea;
            rightBlade.LimitPosition = Position + transform.right * rightBlade.AffectedArea;
            // Runs on every step, regardless of the hydraulics and engine checks.
            saltSpreader.Spread(dt);
            if (descriptor != null)
                Animate();
        }

        // The descriptor's parts: the blades lifted and turned, the cleaners and their particles while clearing, the
        // colliders of the mode
        private void Animate()
        {
            foreach (var part in descriptor.snowplowContainer.LiftBladeContainer)
                part.Component.transform.localEulerAngles = new Vector3(Rotation(part, LiftPercentage), 0f, 0f);
            foreach (var part in descriptor.snowplowContainer.RotateLeftBladeContainer)
                part.Component.transform.localEulerAngles = new Vector3(0f, Rotation(part, leftBlade.TurnFromMinimum / (2f * maxTurn)), 0f);
            foreach (var part in descriptor.snowplowContainer.RotateRightBladeContainer)
                part.Component.transform.localEulerAngles = new Vector3(0f, Rotation(part, rightBlade.TurnFromMinimum / (2f * maxTurn)), 0f);
            foreach (var objects in descriptor.snowPlowObjects)
            {
                var blade = objects._particleSystem.bladePosition == BladeParticleSystem.BladePosition.Left ? leftBlade : rightBlade;
                // Cleaners show whenever the blade is down; particles show only while that side is
                // actually removing snow.
                objects._cleaners.SetActive(Lift <= 0f);
                objects._particleSystem.particleSystemGO.SetActive(blade.RemovingRate > 0f);
                objects._floatingModeCollider.SetActive(IsInFloatingMode);
                objects._normalModeCollider.SetActive(!IsInFloatingMode);
            }
        }

        /// <summary>
        /// Invert swaps which end of the range t = 0 maps to.
        /// </summary>
        private static float Rotation(SnowPlowDescriptor.AnimComponent part, float t) => Mathf.Lerp(part.RotationA, part.RotationB, part.Invert ? 1f - t : t);
    }
}
