/*
 * Blocks the tracks while broken and unblocks them on Repair; when the vehicle has no tracks,
 * Setup disables the fault.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighTracksTension : Breakdown
	{
        private ITracks tracks;
        
        public override Id Id => Id.HighTracksTension;
        
        public override string Locution => "Locution_1684";

        public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            tracks = vehicle.GetInteriorComponent<ITracks>();
            if (tracks == null) 
				enabled = false;
        }

        public override void Break()
        {  
			if (tracks != null)
				tracks.SetBlocked(this, true);
			base.Break();
        }

        public override void Repair()
        {
			// Only the flag is checked before tracks is used. When tracks was missing, Setup
			// cleared enabled, so base.Break never set the flag.
			if (isBrokenDown)
			{
				tracks.SetBlocked(this, false);
				base.Repair();
			}
        }
    }
}
