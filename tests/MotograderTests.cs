using VehicleDynamics;
using Xunit;
using static MachineTests;

// The grader as one machine (IMotograder): the articulation lever moves its joint along its range.
public class MotograderTests
{
    [Fact]
    public void TheArticulationLeverMovesTheMotogradersNormalizedArticulation()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Grader)))
        {
            cockpit.Drive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.6 Vehicle_Key2 0");
            var motograder = Machine().GetInteriorComponent<IMotograder>();
            // Right after start the articulation sits mid-range: 0.5, compared to 2 decimals.
            Assert.Equal(0.5f, motograder.ArticulationNormalizedPosition, 2);
            // The lever held at 1 for 1.5 s moves it past 0.6.
            cockpit.Drive(1.5f, "0 Machinery_MotograderArticulation 1");
            Assert.True(motograder.ArticulationNormalizedPosition > 0.6f);
        }
    }
}
