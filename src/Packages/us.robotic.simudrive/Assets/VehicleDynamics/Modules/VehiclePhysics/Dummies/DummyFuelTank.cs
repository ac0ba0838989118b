/*
 * IFuelTank implementation with fixed readings. Every consumption, emission, capacity, quantity
 * and range property returns 0, SufficientSpeed, SufficientMeanSpeed and the IsFine, IsMedium and
 * IsReserve level checks return false, and this class never raises OnReserve. Only the fill rate
 * holds state: it starts at 1, changes only through SetFillRate, SetFull and SetEmpty, and is what
 * IsFull and IsEmpty test.
 */
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class DummyFuelTank : BaseVehicleComponent, IFuelTank
    {
        /// <summary>
        /// Starts full, so IsFull is true until something sets a different rate.
        /// </summary>
        private float _fillRate = 1f;
        
        public event Action OnReserve;

        public float FuelRate
        {
            get { return 0; }
        }

        public bool SufficientSpeed
        {
            get { return false; }
        }

        public bool SufficientMeanSpeed
        {
            get { return false; }
        }

        public float Consumption
        {
            get { return 0; }
        }

        public float ConsumptionInKmPerLiter
        {
            get { return 0; }
        }

        public float ConsumptionInLitersPerHour
        {
            get { return 0; }
        }

        public float MeanConsumption
        {
            get { return 0; }
        }

        public float MeanConsumptionLitersPerHour
        {
            get { return 0; }
        }

        public float MeanConsumptionInKmPerLiter
        {
            get { return 0; }
        }

        public float DeltaConsumption
        {
            get { return 0; }
        }

        public float AccumulatedConsumption
        {
            get { return 0; }
        }

        public float EmissionsCo2
        {
            get { return 0; }
        }

        public float AccumulateEmissionsCo2InKg
        {
            get { return 0; }
        }

        public float EmissionsInGramsPerKm
        {
            get { return 0; }
        }

        public float MeanEmissionsInGramsPerKm
        {
            get { return 0; }
        }

        public float Capacity
        {
            get { return 0; }
        }

        public float Quantity
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the rate exactly as last set; any float is accepted, and for example 1.5 makes
        /// both IsFull and IsEmpty false.
        /// </summary>
        public float FillRate
        {
            get { return _fillRate; }
        }

        public float Range
        {
            get { return 0; }
        }

        /// <summary>
        /// Mathf.Approximately lets a rate that differs from 1 only by float rounding still count
        /// as full.
        /// </summary>
        public bool IsFull()
        {
            return Mathf.Approximately(_fillRate, 1f);
        }

        public bool IsEmpty()
        {
            return Mathf.Approximately(_fillRate, 0f);
        }

        public bool IsFine()
        {
            return false;
        }

        public bool IsMedium()
        {
            return false;
        }

        public bool IsReserve()
        {
            return false;
        }

        /// <summary>
        /// Stores the value with no clamping and no event; SetFull and SetEmpty go through this
        /// method.
        /// </summary>
        public void SetFillRate(float rate)
        {
            _fillRate = rate;
        }

        public void SetFull()
        {
            SetFillRate(1f);
        }

        public void SetEmpty()
        {
            SetFillRate(0f);
        }
    }
}
