/*
 * Three tests drive machines through MachineTests' cockpit with timed input lines, and every
 * backhoe run sets the deformable surface flag first. They read the clam, the joints, the
 * stabilisers and the front steer constraints through the machine. The replay theory quits the run
 * before it plays the recording back and reads which sand mound each shovel shows.
 */
using System.IO;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The CAT 428 AGX backhoe loader; its seat (BackhoeLoaderModeComponent) chooses the arm that the levers work.
public class Backhoe428Tests
{
    [Fact]
    public void TheSeatChoosesTheArmAndTheClamOpensOnlyWithTheEngineOn()
    {
        var exercise = ExerciseWith(Host.Vehicles.Backhoe428);
        exercise[Host.DeformableSurface.Flag] = "true";
        using (var cockpit = new Cockpit(exercise))
        {
            var clam = Machine().GetInteriorComponent<IExcavatorOpenableBucket>();
            // The key is still off here, so holding the open-bucket action for 1 s must leave the
            // clam at 0.
            cockpit.Drive(1f, "0 Machinery_OpenBucket 1");
            Assert.Equal(0f, clam.FrontBucketPosition);
            // Key2 is held from 0.2 to 0.4 s. The open-bucket, swing and boom actions then start
            // at 1 s together, with the seat still on the front arm.
            cockpit.Drive(3f, "0 Machinery_OpenBucket 0", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0",
                "1 Machinery_OpenBucket 1", "1 Machinery_Swing 1", "1 Machinery_Boom 1");
            Assert.True(clam.FrontBucketPosition > 0.3f);
            Assert.True(Joint("LoaderBoomCylinder") > 0.3f);
            // While the front arm is chosen, the held swing action moves nothing. After the
            // BackhoeMode action, the later check expects the same kind of input to move Swing.
            Assert.Equal(0f, Joint("Swing"));
            cockpit.Drive(2f, "0 Machinery_BackhoeMode 1", "0 Machinery_StabilizerLeftDown 1");
            Assert.Equal(BackhoeLoaderModeComponent.BackhoeModeType.back, Machine().GetInteriorComponent<IBackhoeLoaderMode>().BackhoeMode);
            Assert.True(Joint("Swing") > 0.1f);
            Assert.True(Machine().GetInteriorComponent<IStabilizersAGX>().LeftPositionRatio > 0.5f);
        }
    }

    // Its front wheels (SteerCilindricalJointAGX) turn by the axle's Ackerman geometry (AckermanAngle): the inner 35 deg
    // at full lock, the outer 26
    [Fact]
    public void TheFrontWheelsTurnByTheAxlesAckermanGeometry()
    {
        var exercise = ExerciseWith(Host.Vehicles.Backhoe428);
        exercise[Host.DeformableSurface.Flag] = "true";
        using (var cockpit = new Cockpit(exercise))
        {
            cockpit.Drive(1f, "0.1 Vehicle_Key1 1", "0.5 Vehicle_Wheel 1");
            // The angular controller's angle is turned from radians to degrees. ToDictionary
            // throws if two constraints share a name.
            var wheels = ((Component)Machine()).GetComponentsInChildren<AGXUnity.Constraint>(true).Where(c => c.name.StartsWith("Front") && c.name.EndsWith("Steer"))
                .ToDictionary(c => c.name, c => c.GetCurrentAngle(AGXUnity.Constraint.ControllerType.Angular) * Mathf.Rad2Deg);
            // Precision 0 compares whole degrees, so 34.6 would pass as 35.
            Assert.Equal(35f, wheels["FrontLeftSteer"], 0);
            Assert.Equal(26f, wheels["FrontRightSteer"], 0);
        }
    }

    // The wheel loader's bucket (ReplayAGXLoadPlayer) and the backhoe's two shovels (ReplayMultiAGXLoadPlayer, by its seat)
    [Theory]
    [InlineData(Host.Vehicles.WheelLoader, "5")]
    [InlineData(Host.Vehicles.Backhoe428, "3 5")]
    public void TheReplayShowsEachShovelsLoadInItsSandMounds(string machine, string mounds)
    {
        var exercise = ExerciseWith(machine);
        if (machine == Host.Vehicles.Backhoe428)
            exercise[Host.DeformableSurface.Flag] = "true";
        using (var cockpit = new Cockpit(exercise))
            cockpit.Drive(2f, "0 Cargo_Weight50 1", "0.1 Cargo_Weight50 0", "0.5 Machinery_BackhoeMode 1", "1 Cargo_Weight100 1", "1.1 Cargo_Weight100 0");
        // The run is quit before Host.Replay.Play reads Replay.xml. The finally stops the replay
        // even when an assertion fails.
        Host.Boot.Quit();
        try
        {
            Host.Replay.Play(Path.Combine(Application.dataPath, "Replay.xml"));
            EngineLoop.Run(1f, Host.Program.FrameStep);
            // After one second, the loop runs for the replay service's LastReplayTime so that the
            // recorded cargo actions come up.
            EngineLoop.Run(Host.Boot.Context.Container.Resolve<ISceneReplayService>().LastReplayTime, Host.Program.FrameStep);
            // half full, the fourth mound; full, the sixth
            var shown = Object.FindObjectOfType<ShovelDescriptor>().shovels.Select(s => Enumerable.Range(0, 7).Single(i => s.sandMounds[i].activeSelf));
            Assert.Equal(mounds, string.Join(" ", shown));
        }
        finally { Host.Replay.Stop(); }
    }
}
