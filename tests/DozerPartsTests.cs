/*
 * Drives the dozer in a cockpit to check three things. The front camera shows only while its
 * button is held, and one toggle of the hare and turtle switch raises its event and sets hare
 * mode. The throttle is the hand accelerator minus the decelerator pedal.
 */
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The D6 XE's front camera on its cab's button, its hare and turtle as one switch, and its throttle.
public class DozerPartsTests
{
    [Fact]
    public void TheFrontCameraShowsWhileItsButtonIsHeldAndTheSwitchTogglesTheMode()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Dozer)))
        {
            cockpit.Drive(1f, "0.5 Camera_FrontCamera 1");
            Assert.True(Machine().GetInteriorComponent<IFrontCamera>().IsFrontCamera);
            // Setting the button back to 0 clears the front camera, because the held value from
            // the previous drive stays until it is changed.
            cockpit.Drive(0.5f, "0 Camera_FrontCamera 0");
            Assert.False(Machine().GetInteriorComponent<IFrontCamera>().IsFrontCamera);
            var mode = Machine().GetInteriorComponent<IRabbitTurtleController>();
            bool changed = false;
            mode.OnModeChanged += () => changed = true;
            // The dozer is not in hare mode before the toggle, since one toggle leaves IsRabbit
            // true.
            mode.ToggleMode();
            Assert.True(changed);
            Assert.True(mode.IsRabbit);
        }
    }

    // Its throttle is its hand accelerator less its decelerator pedal (Vehicle_Throttle)
    [Fact]
    public void TheDeceleratorPedalTakesOffTheHandAcceleratorsThrottle()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Dozer)))
        {
            var throttle = Machine().GetInteriorComponent<IThrotle>();
            cockpit.Drive(0.5f, "0 Machinery_HandAccelerator 0.8");
            Assert.Equal(0.8f, throttle.NormalizedThrotle, 2);
            cockpit.Drive(0.5f, "0 Vehicle_Throttle 0.5");
            // 0.8 − 0.5 = 0.3.
            Assert.Equal(0.3f, throttle.NormalizedThrotle, 2);
            cockpit.Drive(0.5f, "0 Vehicle_Throttle 1");
            // 0.8 − 1 would be −0.2, and the result reads 0, so the throttle does not go below
            // zero.
            Assert.Equal(0f, throttle.NormalizedThrotle);
        }
    }
}
