using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// A forklift's inching pedal: pressed (0 released to 1 down) it lets the drive slip, so that the machine creeps while
    /// the engine revs for the forks. It is the clutch of the machine's simple power train (PowerTrainAGX): the clutch
    /// is as engaged as the pedal leaves it.
    /// </summary>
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
