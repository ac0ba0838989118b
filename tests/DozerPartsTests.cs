using VehicleDynamics;
using Xunit;
using static MachineTests;

// Issue 27: the D6 XE's front camera on its cab's button, and its hare and turtle as one switch.
public class DozerPartsTests
{
    [Fact]
    public void TheFrontCameraShowsWhileItsButtonIsHeldAndTheSwitchTogglesTheMode()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Dozer)))
        {
            cockpit.Drive(1f, "0.5 Camera_FrontCamera 1");
            Assert.True(Machine().GetInteriorComponent<IFrontCamera>().IsFrontCamera);
            cockpit.Drive(0.5f, "0 Camera_FrontCamera 0");
            Assert.False(Machine().GetInteriorComponent<IFrontCamera>().IsFrontCamera);
            var mode = Machine().GetInteriorComponent<IRabbitTurtleController>();
            bool changed = false;
            mode.OnModeChanged += () => changed = true;
            mode.ToggleMode();
            Assert.True(changed);
            Assert.True(mode.IsRabbit);
        }
    }
}
