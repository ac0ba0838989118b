/*
 * Integrates four crane motions from stick inputs into stored angle, extension, slew and cable
 * values. Each motion goes through one Move step that applies the dead zone, the engine state and
 * the overload check. Initialize must run first: it records the descriptor, engine and hook,
 * follows hooked cargo through the hook's events and saves the beams' start positions. Place poses
 * the transforms and derives the boom length, the heights and the load radius; the radius feeds
 * MaxLoad and so the overload checks. Only Initialize and UpdateHook call Place, so lift,
 * telescope and slew changes reach the transforms and the radius on the next hook update.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // The crane: its body slews, its main beam lifts, its beams telescope and its hook's cable winds, each at the
    // engine's rpm; the load moment limiter stops what would raise the moment of a load over the load chart.
    public class CraneControlComponent : BaseVehicleComponent, ICraneControlComponent
    {
        /// <summary>
        /// Slew rate per second at full rpm. Move scales every speed here by the engine's rpm over
        /// its max rpm.
        /// </summary>
        [SerializeField] private float _rotationSpeed = 20f;
        [SerializeField] private float _liftSpeed = 10f;
        [SerializeField] private float _beamsSpeed = 2f;
        [SerializeField] private float _hookSpeed = 2f;
        /// <summary>
        /// Boom angle in degrees runs from 0 up to this value.
        /// </summary>
        [SerializeField] private float _maxBoomAngle = 80f;
        /// <summary>
        /// Telescope extension runs from 0 up to this value, and CraneLimitExtended is true at the
        /// limit.
        /// </summary>
        [SerializeField] private float _maxExtension = 20f;
        /// <summary>
        /// The cable length is clamped between this and _maxCable, and CraneLimitSwitch is true at
        /// the short end.
        /// </summary>
        [SerializeField] private float _minCable = 1f;
        [SerializeField] private float _maxCable = 40f;
        /// <summary>
        /// MaxLoad is the lower of this value and _maxLoadMoment divided by the load radius.
        /// </summary>
        [SerializeField] private float _maxLoad = 60000f;
        [SerializeField] private float _maxLoadMoment = 300000f;
        /// <summary>
        /// Load percent at which CurrentLoadCriticalOverload turns true; plain overload starts at
        /// 100.
        /// </summary>
        [SerializeField] private float _criticalOverloadPercent = 110f;
        /// <summary>
        /// An input whose absolute value is below this moves nothing.
        /// </summary>
        [SerializeField] private float _deadZone = 0.05f;

        private CraneDescriptor _descriptor;
        private EngineCraneComponent _engine;
        private IHookCargoController _hook;
        private CraneCargoDescriptor _cargo;
        /// <summary>
        /// Beam local positions saved at Initialize. Each extension is added to these, not
        /// accumulated on the current positions.
        /// </summary>
        private Vector3[] _beamsStart;
        private float _rotation;
        private float _boomAngle;
        private float _extension;
        /// <summary>
        /// The cable starts at 2, inside the default range of 1 to 40.
        /// </summary>
        private float _cable = 2f;
        /// <summary>
        /// The last value from UpdateBrake. Above 0.5 it stops slewing.
        /// </summary>
        private float _brake;

        public EngineCraneComponent Engine => _engine;

        public float CraneBoomLiftInput { get; private set; }
        public float CraneBoomTelescopicInput { get; private set; }
        public float CraneRotationInput { get; private set; }
        public float CraneHookLiftInput { get; private set; }

        public bool IsCraneLiftActive { get; private set; }
        public bool IsCraneBeamsActive { get; private set; }
        public bool IsCraneRotationActive { get; private set; }
        public bool IsHookActive { get; private set; }

        public float CurrentLoad => _hook != null ? _hook.CurrentLoad : 0f;
        public float CurrentLoadWithHookWeight => CurrentLoad + (_descriptor != null ? _descriptor.HookWeight : 0f);
        /// <summary>
        /// Percent of the moment-limited capacity, hook included. For example, a load of 10000 plus
        /// a hook weight of 0 under a MaxLoad of 20000 gives 50.
        /// </summary>
        public float CurrentLoadPercent => CurrentLoadWithHookWeight / MaxLoad * 100f;
        public bool CurrentLoadOverload => CurrentLoadPercent >= 100f;
        public bool CurrentLoadCriticalOverload => CurrentLoadPercent >= _criticalOverloadPercent;
        /// <summary>
        /// With the defaults and a radius of 10, 300000 / 10 = 30000 is below 60000, so the
        /// capacity is 30000. Any radius up to 5 leaves 60000. The radius is floored at 1 so the
        /// division never uses 0.
        /// </summary>
        public float MaxLoad => Mathf.Min(_maxLoad, _maxLoadMoment / Mathf.Max(1f, LoadRadio));
        public float LoadRadio { get; private set; }

        public float BoomLength { get; private set; }
        public float BoomHeight { get; private set; }
        public float HookHeight { get; private set; }
        public float WindedCable => _cable;
        public bool CraneLimitExtended => _extension >= _maxExtension;
        public bool CraneLimitSwitch => _cable <= _minCable;

        public int CargoID => _cargo != null ? _cargo.ID : 0;
        public float CargoHeight => _cargo != null ? _cargo.Height : 0f;

        public float BoomAngleNormalized => _boomAngle / _maxBoomAngle;
        /// <summary>
        /// Returns 0 when the boom tip height is not above 0, so it never divides by 0 or by a
        /// negative height.
        /// </summary>
        public float HookHeightNormalized => BoomHeight > 0f ? HookHeight / BoomHeight : 0f;
        public float FirstArmNormalized => _extension / _maxExtension;

        public void Initialize(CraneDescriptor craneDescriptor, IEngine engine, IHookCargoController hookCargoController)
        {
            _descriptor = craneDescriptor;
            _engine = engine as EngineCraneComponent;
            _hook = hookCargoController;
            // The cargo follows the hook's events: it is set when cargo is hooked and cleared when
            // it is released.
            _hook.OnCargoHooked += cargo => _cargo = cargo;
            _hook.OnCargoRelease += () => _cargo = null;
            _beamsStart = new Vector3[_descriptor.Beams.Length];
            // Place reads the last beam, so the descriptor needs at least one beam.
            for (int i = 0; i < _beamsStart.Length; i++)
                _beamsStart[i] = _descriptor.Beams[i].localPosition;
            Place();
        }

        public void UpdateCraneLift(float input)
        {
            CraneBoomLiftInput = input;
            // Negative input lowers the boom and counts as raising the moment. An overload
            // therefore blocks lowering while raising stays allowed.
            IsCraneLiftActive = Move(input, input < 0f, _liftSpeed, ref _boomAngle, 0f, _maxBoomAngle);
        }

        public void UpdateBeams(float input)
        {
            CraneBoomTelescopicInput = input;
            // Positive input extends the beams and counts as raising the moment, so an overload
            // blocks only extension.
            IsCraneBeamsActive = Move(input, input > 0f, _beamsSpeed, ref _extension, 0f, _maxExtension);
        }

        public void UpdateCraneRotation(float input)
        {
            CraneRotationInput = input;
            // Slew is effectively unbounded and never blocked by overload, only by a brake above
            // 0.5. The angle is not wrapped to 360.
            IsCraneRotationActive = _brake <= 0.5f && Move(input, false, _rotationSpeed, ref _rotation, float.MinValue, float.MaxValue);
        }

        // Up winds the cable
        public void UpdateHook(float input)
        {
            CraneHookLiftInput = input;
            // The input is negated because a positive input winds the cable in and shortens it,
            // and winding in is blocked on overload. For example, input 1 at full rpm over a 0.02
            // s step shortens the cable by 2 * 1 * 0.02 = 0.04.
            IsHookActive = Move(-input, input > 0f, _hookSpeed, ref _cable, _minCable, _maxCable);
            Place();
        }

        public void UpdateBrake(float input)
        {
            _brake = input;
        }

        // A movement at the speed that the engine's rpm gives, none with the engine off or while the limiter holds it
        private bool Move(float input, bool raisesMoment, float speed, ref float value, float min, float max)
        {
            // Any of these conditions returns false without changing the value, and callers store
            // the result as the motion's active flag.
            if (_descriptor == null || Mathf.Abs(input) < _deadZone || !_engine.IsWorking() || (raisesMoment && CurrentLoadOverload))
                return false;
            // For example, input 0.5 at speed 10, with 1500 of 3000 rpm over a 0.02 s step, adds
            // 0.5 * 10 * 0.5 * 0.02 = 0.05 before clamping.
            value = Mathf.Clamp(value + input * speed * _engine.Rpm() / _engine.MaxRpm * Time.fixedDeltaTime, min, max);
            return true;
        }

        private void Place()
        {
            if (_descriptor == null)
                return;
            _descriptor.Body.localRotation = Quaternion.Euler(0f, _rotation, 0f);
            _descriptor.MainBeam.localRotation = Quaternion.Euler(-_boomAngle, 0f, 0f);
            // Each beam moves forward by an equal share of the extension. An extension of 20 over
            // 4 beams moves each one 5 from its start position.
            for (int i = 0; i < _beamsStart.Length; i++)
                _descriptor.Beams[i].localPosition = _beamsStart[i] + Vector3.forward * (_extension / _beamsStart.Length);
            // The last beam is the tip, and the hook hangs straight down from it by the cable
            // length.
            Vector3 tip = _descriptor.Beams[_beamsStart.Length - 1].position;
            _descriptor.Hook.position = tip + Vector3.down * _cable;
            BoomLength = Vector3.Distance(_descriptor.MainBeam.position, tip);
            BoomHeight = tip.y;
            HookHeight = _descriptor.Hook.position.y;
            Vector3 radius = tip - _descriptor.Body.position;
            // The radius is horizontal only: the tip's offset from the body with the height
            // dropped.
            LoadRadio = new Vector2(radius.x, radius.z).magnitude;
            // The results are also stored on the descriptor.
            _descriptor.BoomHeight = BoomHeight;
            _descriptor.Radio = LoadRadio;
            _descriptor.DistanceExposed = _extension;
        }
    }
}
