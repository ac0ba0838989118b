/*
 * Tests that drive AGX machines through the cockpit and read the heading from the vehicles' state
 * log. A dumper steers on its front wheels, an excavator counter-rotates its tracks and a wheel
 * loader steers on its articulation. The heading is folded into a signed range, so right turns
 * read positive and left turns negative.
 */
using System.Linq;
using Xunit;
using static MachineTests;

// An AGX body on wheels turns by its steered wheels, its articulation and the difference of its tracks.
public class TurnTests
{
    static float Heading() => Signed(Host.Vehicles.StateLog.Heading(Machine()));

    /// <summary>
    /// Maps 0..360 to -180..180: 350 becomes -10, while 180 and below stay as they are.
    /// </summary>
    static float Signed(float deg) => deg > 180f ? deg - 360f : deg;

    [Fact]
    public void TheDumperTurnsLeftOnItsFrontWheels()
    {
        using (var cockpit = new Cockpit())
        {
            cockpit.Drive(5f, StartInDrive.Append("1.5 Vehicle_Wheel -0.6").Append("1.5 Vehicle_Throttle 1").ToArray());
            Assert.True(Heading() < -3f);
        }
    }

    [Fact]
    public void TheExcavatorPivotsRightOnItsTracksAndTheLoaderOnItsArticulation()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Excavator)))
        {
            // The tracks are driven in opposite directions, so the excavator turns in place.
            cockpit.Drive(4f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "1 Machinery_LeftTrack 1", "1 Machinery_RightTrack -1");
            Assert.True(Heading() > 5f);
        }
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            cockpit.Drive(5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.6 Gearbox_Drive 1", "0.7 Gearbox_Drive 0",
                "1 Vehicle_Throttle 1", "1 Vehicle_Wheel 0.5");
            Assert.True(Heading() > 3f);
        }
    }
}
