/*
 * Checks the wheel loader's boom kick-out with the MachineTests helpers, driving through a Cockpit
 * that is disposed when the test ends. The boom is raised and its place saved, then it is lowered
 * below 0.1, and the top button must bring it back above 0.4.
 */
using Xunit;
using static MachineTests;

// The CAT 982 XE's boom kick-out brings the boom back to its saved place by itself.
public class WheelLoaderPartsTests
{
    [Fact]
    public void TheKickOutsTopButtonRaisesTheLoweredBoomToItsSavedPlace()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            // The boom is raised for about 2.2 seconds, then kick-out is switched on and this
            // height is saved.
            cockpit.Drive(3.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.6 Vehicle_Key2 0", "0.8 Machinery_Boom 1", "3 Machinery_Boom 0",
                "3.1 Machinery_KickOutBoom 1", "3.2 Machinery_KickOutBoomSave 1", "3.3 Machinery_KickOutBoomSave 0");
            cockpit.Drive(1.5f, "0 Machinery_Boom -1", "1.4 Machinery_Boom 0");
            Assert.True(Joint("BoomCylinder") < 0.1f);
            cockpit.Drive(3f, "0 Machinery_KickOutBoomTop 1", "0.1 Machinery_KickOutBoomTop 0");
            Assert.True(Joint("BoomCylinder") > 0.4f);
        }
    }
}
