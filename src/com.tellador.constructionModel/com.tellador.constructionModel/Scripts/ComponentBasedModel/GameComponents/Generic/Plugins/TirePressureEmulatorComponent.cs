/*
 * Emulates tyre pressure moving towards the target of a selected terrain type. Each update picks
 * the target from the pressures array by the enum's index. While the system is enabled and not on
 * stand-by, the current pressure moves towards that target at inflationRate per second; otherwise
 * the speed is zero and the pressure holds.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // The central tyre inflation: switched on and off stand-by, it inflates or deflates the tyres towards the pressure
    // of the terrain chosen (road, trail, sand, critical)
    public class TirePressureEmulatorComponent : BaseVehicleComponent, ITirePressureEmulatorComponent
    {
        public enum TirePressureType
        {
            Road,
            Trail,
            Sand,
            Critic,
        }

        /// <summary>
        /// Indexed by TirePressureType's order, so it needs at least four entries, or OnUpdate
        /// throws for the later types.
        /// </summary>
        [SerializeField] private float[] pressures = { 3.5f, 2.5f, 1.5f, 1f };
        [SerializeField] private float inflationRate = 0.1f;

        private TirePressureType _type;

        public bool EnableSystem { get; private set; }
        public float InflationBurst { get; private set; } = 3.5f;
        public float InflationSpeed { get; private set; }
        public bool InflationStandBy { get; private set; }
        public bool InflationLoad { get; private set; }
        public bool InflationRoad => _type == TirePressureType.Road;
        public bool InflationTrail => _type == TirePressureType.Trail;
        public bool InflationSand => _type == TirePressureType.Sand;
        public bool InflationCritic => _type == TirePressureType.Critic;

        public void SetInflationStandBy(bool _inflationStandBy) => InflationStandBy = _inflationStandBy;

        public void SetInflationLoad(bool _inflationLoad) => InflationLoad = _inflationLoad;

        public void SetEnableSystem(bool _enableSystem) => EnableSystem = _enableSystem;

        public void SetInput(TirePressureType tirePressureType) => _type = tirePressureType;

        public override void OnUpdate()
        {
            float target = pressures[(int)_type];
            // Example: with the pressure at 3.5 and the Sand target of 1.5, the speed is sign(-2)
            // × 0.1 = -0.1, so it deflates at 0.1 per second; Unity's Mathf.Sign gives 1 for 0, so
            // at the target this reads +inflationRate.
            InflationSpeed = EnableSystem && !InflationStandBy ? Mathf.Sign(target - InflationBurst) * inflationRate : 0f;
            // MoveTowards uses the absolute step and stops exactly at the target, so the pressure
            // never overshoots it.
            InflationBurst = Mathf.MoveTowards(InflationBurst, target, Mathf.Abs(InflationSpeed) * Time.deltaTime);
        }
    }
}
