/*
 * Publishes the current cargo load, target load, fill rate and payload setting of the vehicle's
 * load component to the bus each time Write is called.
 */
using System;
using PLUME;
using PLUME.Sim.Components;
using PLUME.Sim.Inputs;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class LoadManagerWriter : ComponentWriter<ILoad, LoadManagerWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.MassLoaded, component.GetCurrentLoad());
			bus.Write(DataBusKey.TargetLoad, component.GetOptimalLoadInTons());
			// Rounded to three decimals, so 0.43719 becomes 0.437.
			bus.Write(DataBusKey.CargoFillRate, (float)Math.Round(component.LoadValueNormalized, 3));
			// Read from BabelInput rather than the component, then rounded to the nearest integer.
			bus.Write(DataBusKey.PayloadValue, Mathf.RoundToInt(BabelInput.GetRawValue(BabelSignal.PayloadValueSet)));
		}

		public void Dispose()
		{
		}
	}
}
