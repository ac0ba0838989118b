/*
 * Boots the grader's exercise in a cockpit, feeds it timed input strings (a time, an input name, a
 * value) and checks several things: driving, steering and braking; the blade's ground contact
 * locking both the circle and reverse; and the infractions logged when the circle is turned to
 * each end of its range.
 */
using System;
using System.Linq;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Xunit;
using static MachineTests;

// The AGX motor grader of the vehicle database, chosen by the exercise, driven and its blade worked from its cab.
public class GraderTests
{
    [Fact]
    public void TheGraderDrivesAndItsBladeOnTheGroundHoldsTheCircleAndTheReverseUntilRaised()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Grader)))
        {
            // StartInDrive is extended with full throttle and half wheel late in the 3 seconds, so
            // the grader is moving and steered when it is checked.
            cockpit.Drive(3f, StartInDrive.Concat(new[] { "1.4 Vehicle_Throttle 1", "1.5 Vehicle_Wheel 0.5" }).ToArray());
            // Assert.IsType demands the exact type GraderController and returns it cast, which the
            // blade checks below need.
            var grader = Assert.IsType<GraderController>(Machine().GetInteriorComponent<IGraderAGX>());
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            // The speed is kept so that the braking second below must take more than 1 km/h off
            // it.
            float speed = body.SpeedInKilometersPerHour();
            Assert.True(speed > 1f);
            Assert.True(Math.Abs(Joint("FrontLeftSteer")) > 0.05f);
            cockpit.Drive(1f, "0 Vehicle_Throttle 0", "0 Vehicle_Wheel 0", "0 Vehicle_Brake 1");
            Assert.True(body.SpeedInKilometersPerHour() < speed - 1f);

            // The blade lowered to the ground: the circle does not turn, and the grader does not back up
            cockpit.Drive(1.6f, "0 Vehicle_Brake 0", "0 Gearbox_Neutral 1", "0.1 Gearbox_Neutral 0",
                "0 Machinery_MotograderLiftCylinderLeft 1", "0 Machinery_MotograderLiftCylinderRight 1");
            // Both lift cylinders are pushed at 1 for 1.6 seconds, after a neutral pulse, before
            // contact is checked.
            Assert.True(grader.IsBladeInFullContact());
            cockpit.Drive(1.5f, "0 Machinery_MotograderLiftCylinderLeft 0", "0 Machinery_MotograderLiftCylinderRight 0",
                "0 Machinery_MotograderCircleRotation 1", "0 Gearbox_Reverse 1", "0.1 Gearbox_Reverse 0", "0.2 Vehicle_Throttle 1");
            // These are exact zeros: with the blade down, circle input and reverse with throttle
            // change neither the circle value nor the speed.
            Assert.Equal(0f, grader.CircleRotationValue);
            Assert.Equal(0f, body.SpeedInKilometersPerHour());

            // Raised off the ground, both go
            cockpit.Drive(2.5f, "0 Machinery_MotograderCircleRotation 0", "0 Machinery_MotograderLiftCylinderLeft -1",
                "0 Machinery_MotograderLiftCylinderRight -1", "1.5 Machinery_MotograderLiftCylinderLeft 0",
                "1.5 Machinery_MotograderLiftCylinderRight 0", "1.5 Machinery_MotograderCircleRotation 1");
            // The blade is raised for 1.5 seconds and the circle input starts only once it stops,
            // leaving one second for both checks.
            Assert.False(grader.IsBladeInFullContact());
            Assert.NotEqual(0f, grader.CircleRotationValue);
            Assert.True(body.SpeedInKilometersPerHour() > 0.5f);
        }
    }

    [Fact]
    public void TheCircleTurnedToAnEndOfItsRangeBringsTheMoldboardAgainstTheLadderOneWayAndAFrontWheelTheOther()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Grader)))
        {
            // Key1 then a Key2 pulse start the machine before the circle turns at 1 for about
            // three seconds; the ladder entry is matched with its number and category, and the
            // wheel entry must not appear yet.
            cockpit.Drive(3.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Machinery_MotograderCircleRotation 1");
            Assert.True(log.Has("Infraction BucketCollisionWithLadder (16, Security)"));
            Assert.False(log.Has("Infraction BucketCollisionWithWheel"));
            cockpit.Drive(4.5f, "0 Machinery_MotograderCircleRotation -1");
            Assert.True(log.Has("Infraction BucketCollisionWithWheel (17, Security)"));
        }
    }
}
