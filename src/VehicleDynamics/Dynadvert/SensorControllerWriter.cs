/*
 * Samples engine, speed, trip, brake and fluid readings from a sensor controller component and
 * writes them to the bus on each call. Most float values are rounded to two decimals. The local
 * acceleration vector is rounded per axis to four decimals through RoundValues, and the boolean
 * engine and brake flags pass through unchanged.
 */
using System;
using PLUME;
using PLUME.Sim.Components;
using UnityEngine;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.Bus
{
	public class SensorControllerWriter : ComponentWriter<ISensorController, SensorControllerWriter>, IBusWriter
	{
		public void Write()
		{
			// Math.Round works on double, so each float is widened, rounded and cast back; for
			// example, 0.4567 becomes 0.46.
			bus.Write(DataBusKey.RpmNormalized, (float)Math.Round(component.RpmNormalized, 2));
			bus.Write(DataBusKey.VelocityNormalized, (float)Math.Round(component.SpeedNormalized, 2));
			bus.Write(DataBusKey.MotorOilTem, (float)Math.Round(component.OilTemperature, 2));
			bus.Write(DataBusKey.MotorOilPressure, (float)Math.Round(component.OilPressure, 2));
			// EngineTemperature feeds both this key and the EngineTemperature key below, so the
			// two always carry the same value.
			bus.Write(DataBusKey.MotorWTem, (float)Math.Round(component.EngineTemperature, 2));
			bus.Write(DataBusKey.EngineTemperature, (float)Math.Round(component.EngineTemperature, 2));
			bus.Write(DataBusKey.EngineTemperatureNorm, (float)Math.Round(component.EngineTemperatureNorm, 2));
			bus.Write(DataBusKey.Odometer, (float)Math.Round(component.DistanceRecorder, 2));
			bus.Write(DataBusKey.DistanceTraveled, (float)Math.Round(component.DistanceTraveledInKilometers, 2));
			bus.Write(DataBusKey.TimeTravelInSeconds, (float)Math.Round(component.TimeInSeconds, 2));
			bus.Write(DataBusKey.TimeTravelInMinutes, (float)Math.Round(component.TimeInMinutes, 2));
			bus.Write(DataBusKey.AverageVelocity, (float)Math.Round(component.MeanSpeedInKmPerHour, 2));
			bus.Write(DataBusKey.BrakePressure, (float)Math.Round(component.BrakePressure, 2));
			// Four decimals keep small accelerations, so 0.00012 becomes 0.0001 instead of 0.
			bus.Write(DataBusKey.LocalAcceleration, RoundValues(component.LocalAccelerationNormalized, 4));
			bus.Write(DataBusKey.EngineIdle, component.EngineIdling);
			bus.Write(DataBusKey.EngineInertia, component.EngineInertia);
			bus.Write(DataBusKey.BrakeInMovement, component.BrakeInMovement);
			bus.Write(DataBusKey.HydraulicOilTemperature, (float)Math.Round(component.HydraulicOilTemperature, 2));
			bus.Write(DataBusKey.HydraulicOilTemperatureNorm, (float)Math.Round(component.HydraulicOilTemperatureNorm, 2));
			bus.Write(DataBusKey.DefLiquidLevelNorm, (float)Math.Round(component.DefLiquidLevelNorm, 2));
			bus.Write(DataBusKey.TransmissionOilTemperatureNorm, (float)Math.Round(component.TransmissionOilTemperatureNorm, 2));
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Vector3 is a struct, so vec is a copy and the caller's vector stays unchanged.
		/// </summary>
		private Vector3 RoundValues(Vector3 vec, int numDecimals)
		{
			vec.x = (float)Math.Round(vec.x, numDecimals);
			vec.y = (float)Math.Round(vec.y, numDecimals);
			vec.z = (float)Math.Round(vec.z, numDecimals);
			return vec;
		}
	}
}
