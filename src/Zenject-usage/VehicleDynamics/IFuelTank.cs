/*
 * Fuel tank contract: capacity, quantity and fill rate, with full, empty, fine, medium and reserve
 * checks. It reports instant and mean consumption in several units, accumulated totals, and CO2
 * emissions. OnReserve signals the reserve level, and SetFull, SetEmpty and SetFillRate change the
 * level.
 */
using System;
using UnityEngine;

namespace VehicleDynamics{
	public interface IFuelTank{
		float FuelRate { get; }
		bool SufficientSpeed { get; }
		bool SufficientMeanSpeed { get; }
		float Consumption { get; }
		float ConsumptionInKmPerLiter { get; }
		float ConsumptionInLitersPerHour { get; }
		float MeanConsumption { get; }
		float MeanConsumptionLitersPerHour { get; }
		float MeanConsumptionInKmPerLiter { get; }
		float DeltaConsumption { get; }
		float AccumulatedConsumption { get; }
		float EmissionsCo2 { get; }
		float AccumulateEmissionsCo2InKg { get; }
		float EmissionsInGramsPerKm { get; }
		float MeanEmissionsInGramsPerKm { get; }
		float Capacity { get; }
		float Quantity { get; }
		float FillRate { get; }
		float Range { get; }

		bool IsFull();
		bool IsEmpty();
		bool IsFine();
		bool IsMedium();
		bool IsReserve();
		event Action OnReserve;
		
		void SetFull();
		void SetEmpty();
		void SetFillRate(float rate);
	}
}
