/*
 * Empties the fuel tank on Break. Repair puts back the fill rate saved at Break but does not
 * refill the tank. With no tank, every call is a no-op.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class NoFuel : Breakdown
	{
		public override Id Id => Id.NoFuel;
		public override string Locution => "Locution_0057";
		
		private IFuelTank fuelTank;
		private float fillRateBackUp;

		public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
		{
            base.Setup(userVehicle);
            fuelTank = vehicle.GetInteriorComponent<IFuelTank>();
			
			if (fuelTank == null) 
				return;
			
			fillRateBackUp = fuelTank.FillRate;
		}

		public override void Break()
		{
			if (fuelTank == null) 
				return;
			
			// Read again here so that the rate restored later is the one current at Break, not the
			// one from Setup.
			fillRateBackUp = fuelTank.FillRate;
			fuelTank.SetEmpty();
			
			base.Break();
		}

		public override void Repair()
		{
			if (fuelTank == null) 
				return;
			
			fuelTank.SetFillRate(fillRateBackUp);
			
			base.Repair();
		}
	}
}
