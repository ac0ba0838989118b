using VehicleDynamics;
using Xunit;
using static MachineTests;

// Issue 30: the CAT 428 AGX backhoe loader; its seat (BackhoeLoaderModeComponent) chooses the arm that the levers work.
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
            cockpit.Drive(1f, "0 Machinery_OpenBucket 1");
            Assert.Equal(0f, clam.FrontBucketPosition);
            cockpit.Drive(3f, "0 Machinery_OpenBucket 0", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0",
                "1 Machinery_OpenBucket 1", "1 Machinery_Swing 1", "1 Machinery_Boom 1");
            Assert.True(clam.FrontBucketPosition > 0.3f);
            Assert.True(Joint("LoaderBoomCylinder") > 0.3f);
            Assert.Equal(0f, Joint("Swing"));
            cockpit.Drive(2f, "0 Machinery_BackhoeMode 1", "0 Machinery_StabilizerLeftDown 1");
            Assert.Equal(BackhoeLoaderModeComponent.BackhoeModeType.back, Machine().GetInteriorComponent<IBackhoeLoaderMode>().BackhoeMode);
            Assert.True(Joint("Swing") > 0.1f);
            Assert.True(Machine().GetInteriorComponent<IStabilizersAGX>().LeftPositionRatio > 0.5f);
        }
    }
}
