/*
 * Models a fuel tank fed by the engine's fuel rate. SetVehicle binds the vehicle and syncs the
 * engine's fuel-flow block. From then on, Update runs once the vehicle is ready: it converts the
 * fuel rate to litres per hour, draws that frame's share from the tank, and adds to running totals
 * of fuel, distance and time. The consumption, range and CO2 properties are derived from these
 * fields on read. SetFillRate raises OnReserve on entering reserve and blocks the engine's fuel
 * flow when the tank is empty.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public class FuelTank : MonoBehaviour, IFuelTank, IVehicleReliant
    {
        [SerializeField] private float capacityInLiters = 300f;
        [SerializeField, Range(0f, 1f)] private float fillRate = 1f;
        [Tooltip("Fill rate at or below which the tank is in reserve")]
        [SerializeField, Range(0f, 1f)] private float reserveFillRate = 0.1f;
        [Tooltip("Fill rate at or below which the tank is half empty")]
        [SerializeField, Range(0f, 1f)] private float mediumFillRate = 0.5f;
        [Tooltip("Speed from which the consumption per distance makes sense")]
        [SerializeField] private float minSpeedInKmPerHour = 5f;
        [SerializeField] private float fuelDensityInGramsPerLiter = 832f;
        [SerializeField] private float co2InGramsPerLiter = 2640f;

        private Vehicle vehicle;
        private IEngine engine;
        private bool fuelFlowBlocked;

        private float consumedInLiters;
        private float deltaInLiters;
        private float distanceInKm;
        private float timeInHours;
        private float litersPerHour;
        private float speedInKmPerHour;

        public event Action OnReserve;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle;
            // Clears the cached engine, so the next access looks it up on the new vehicle.
            engine = null;
            UpdateFuelFlow();
        }

        #region IFuelTank
        public float FuelRate => Engine != null ? Mathf.Max(0f, Engine.GetEngineFuelRate()) : 0f;

        public bool SufficientSpeed => speedInKmPerHour >= minSpeedInKmPerHour;

        /// <summary>
        /// Mean speed from the running totals; false before any time has passed.
        /// </summary>
        public bool SufficientMeanSpeed => timeInHours > 0f && distanceInKm / timeInHours >= minSpeedInKmPerHour;

        /// <summary>
        /// Litres per 100 km: 36 L/h at 60 km/h gives 60. The minimum speed gate keeps it from
        /// dividing by zero or growing without bound at a crawl.
        /// </summary>
        public float Consumption => SufficientSpeed ? litersPerHour / speedInKmPerHour * 100f : 0f;

        /// <summary>
        /// The same figures as kilometres per litre: 60 km/h over 36 L/h gives about 1.67.
        /// </summary>
        public float ConsumptionInKmPerLiter => SufficientSpeed && litersPerHour > 0f ? speedInKmPerHour / litersPerHour : 0f;

        public float ConsumptionInLitersPerHour => litersPerHour;

        public float MeanConsumption => SufficientMeanSpeed ? consumedInLiters / distanceInKm * 100f : 0f;

        public float MeanConsumptionLitersPerHour => timeInHours > 0f ? consumedInLiters / timeInHours : 0f;

        public float MeanConsumptionInKmPerLiter => SufficientMeanSpeed && consumedInLiters > 0f ? distanceInKm / consumedInLiters : 0f;

        public float DeltaConsumption => deltaInLiters;

        public float AccumulatedConsumption => consumedInLiters;

        /// <summary>
        /// Grams per second: 36 L/h is 0.01 L/s, and times 2640 g/L gives 26.4.
        /// </summary>
        public float EmissionsCo2 => litersPerHour / 3600f * co2InGramsPerLiter;

        public float AccumulateEmissionsCo2InKg => consumedInLiters * co2InGramsPerLiter / 1000f;

        /// <summary>
        /// 60 L/100 km is 0.6 L/km, giving 1584 g/km.
        /// </summary>
        public float EmissionsInGramsPerKm => Consumption / 100f * co2InGramsPerLiter;

        public float MeanEmissionsInGramsPerKm => MeanConsumption / 100f * co2InGramsPerLiter;

        public float Capacity => capacityInLiters;

        public float Quantity => capacityInLiters * fillRate;

        public float FillRate => fillRate;

        public float Range
        {
            get
            {
                // Prefers the mean figure and falls back to the current one. 150 L at 60 L/100 km
                // gives 250 km; the result is 0 when neither is known.
                float per100Km = MeanConsumption > 0f ? MeanConsumption : Consumption;
                return per100Km > 0f ? Quantity / per100Km * 100f : 0f;
            }
        }

        public bool IsFull() => Mathf.Approximately(fillRate, 1f);

        public bool IsEmpty() => fillRate <= 0f;

        public bool IsFine() => fillRate > mediumFillRate;

        /// <summary>
        /// Bands: fine above 0.5, medium over 0.1 up to 0.5, reserve over 0 up to 0.1, empty at 0.
        /// </summary>
        public bool IsMedium() => fillRate > reserveFillRate && fillRate <= mediumFillRate;

        public bool IsReserve() => fillRate > 0f && fillRate <= reserveFillRate;

        public void SetFull() => SetFillRate(1f);

        public void SetEmpty() => SetFillRate(0f);

        public void SetFillRate(float rate)
        {
            // OnReserve fires only on crossing into reserve. A drop straight to 0 skips it, since
            // 0 is not reserve.
            bool wasReserve = IsReserve();
            fillRate = Mathf.Clamp01(rate);
            if (!wasReserve && IsReserve())
                OnReserve?.Invoke();
            UpdateFuelFlow();
        }
        #endregion

        /// <summary>
        /// Lazy cache; while the lookup returns null, it is retried on each access.
        /// </summary>
        private IEngine Engine => engine ?? (engine = vehicle != null ? vehicle.GetInteriorComponent<IEngine>() : null);

        private void Update()
        {
            if (vehicle == null || !vehicle.IsReady())
                return;

            float dt = Time.deltaTime;
            var rigidbody = vehicle.VehicleRigidbody;
            speedInKmPerHour = rigidbody != null ? rigidbody.SpeedInKilometersPerHour() : 0f;
            // Treats FuelRate as grams per second: 8.32 g/s over 832 g/L is 0.01 L/s, or 36 L/h.
            litersPerHour = FuelRate / fuelDensityInGramsPerLiter * 3600f;
            // At dt 0.02 that is 0.0002 L, capped by what is left so the tank can't go negative.
            deltaInLiters = Mathf.Min(litersPerHour / 3600f * dt, Quantity);

            consumedInLiters += deltaInLiters;
            distanceInKm += speedInKmPerHour * dt / 3600f;
            // Totals grow from component start while the vehicle is ready, standing or moving;
            // nothing here resets them.
            timeInHours += dt / 3600f;

            // The capacity check avoids dividing by zero; 0.0002 L from a 300 L tank lowers the
            // fill rate by about 0.00000067.
            if (deltaInLiters > 0f && capacityInLiters > 0f)
                SetFillRate(fillRate - deltaInLiters / capacityInLiters);
        }

        private void UpdateFuelFlow()
        {
            bool block = IsEmpty();
            // Acts only on a change, so the engine is told once per transition. With no engine,
            // the flag stays as it was and a later call tries again.
            if (Engine == null || block == fuelFlowBlocked)
                return;
            fuelFlowBlocked = block;
            Engine.BlockFuelFlow(block);
        }
    }
}
