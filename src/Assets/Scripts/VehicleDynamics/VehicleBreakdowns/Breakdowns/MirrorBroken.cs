/*
 * Turns one side's rearview mirrors off while broken and back on at Repair, through a rearview
 * service injected into the shared abstract base.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.Breakdown
{
    public abstract class MirrorBroken : Breakdown
    {
	    [Inject]
		protected IRearviewService rearviewService;
    }

    [Serializable]
    public class LeftMirrorsBroken : MirrorBroken
	{
		public override Id Id => Id.LeftMirrorBroken;

		public override string Locution => "Locution_1442";
		
		public override void Repair()
        {
			rearviewService.SwitchLeftRearviews(true);
			base.Repair();
		}

        public override void Break()
        {
			// The switch runs before base.Break, so it happens even if the base returns early
			// because the fault is disabled or already active.
			rearviewService.SwitchLeftRearviews(false);
			base.Break();
		}
    }

	[Serializable]
	public class RightMirrorsBroken : MirrorBroken
	{
		public override Id Id => Id.RightMirrorBroken;

		public override string Locution => "Locution_1441";
		
		public override void Repair()
        {
			rearviewService.SwitchRightRearviews(true);
			base.Repair();
		}

        public override void Break()
        {
			rearviewService.SwitchRightRearviews(false);
			base.Break();
		}
    }
}
