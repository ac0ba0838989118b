using VehicleDynamics;
using Xunit;
using static MachineTests;

// Issue 30: the scooter's ignition (ScooterIgnitionInput) starts only with the rear brake held.
public class ScooterTests
{
    [Fact]
    public void TheScooterStartsOnlyWithTheRearBrakeHeld()
    {
        var exercise = ExerciseWith(Host.Vehicles.Scooter);
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var engine = Machine().GetInteriorComponent<IEngine>();
            cockpit.Drive(1f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            Assert.False(engine.IsWorking());
            cockpit.Drive(1f, "0 Motorcycle_RearBrake 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            Assert.True(engine.IsWorking());
        }
    }
}
