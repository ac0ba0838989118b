/*
 * Binds a spreader component and declares lift and tilt action ids for it.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	
	[Serializable]
	public class SpreaderInput : VehicleComponentInput<ISpreader>
	{
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftId = 305;
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltId = 306;

		public override void Update()
        {
        }
    }
}
