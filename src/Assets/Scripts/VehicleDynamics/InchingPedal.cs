/*
 * Presents the inching pedal as an inverted clutch: a pedal of 0.3 reads as a clutch of 0.7.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class InchingPedal : BaseVehicleComponent, IInchingPedal, IClutch
    {
        public float InchingPedalValue { get; set; }

        public float NormalizedClutch
        {
            get { return 1f - InchingPedalValue; }
            set { InchingPedalValue = 1f - value; }
        }
    }
}
