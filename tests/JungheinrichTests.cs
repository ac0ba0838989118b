using VehicleDynamics;
using Xunit;
using static MachineTests;

// The Jungheinrich lift truck: its dead-man pedal (DeadManComponentInput, IDeadMan), its forks' info panel and its steering.
public class JungheinrichTests
{
    [Fact]
    public void TheDeadManPedalIsHeldTheForksInfoShowsTheLiftAndOneWheelSteers()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Jungheinrich)))
        {
            // The pedal, the lift and the wheel all start at 1 s.
            cockpit.Drive(3f, "0.1 Vehicle_Key1 1", "0.3 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Vehicle_DeadMan 1", "1 LogSim_Lift 1", "1 Vehicle_Wheel 1");
            Assert.True(Machine().GetInteriorComponent<IDeadMan>().IsDead);
            // Any HUD line with a nonzero lift passes, not only the last.
            Assert.Contains(log.Lines, l => l.StartsWith("HUD at") && l.Contains("LiftText '") && !l.Contains("LiftText '0'"));
            // a reach truck's one steered wheel (SteerSingleWheelAGX): the left rear at 60 deg, the right one straight
            Assert.Equal(60f, Joint("RearLeftSteer") * UnityEngine.Mathf.Rad2Deg, 0);
            Assert.Equal(0f, Joint("RearRightSteer"));
        }
    }
}
