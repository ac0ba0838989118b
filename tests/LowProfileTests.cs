/*
 * Drives the low-profile loader from key-on into D and checks its speed and steering. It then
 * checks that the parking switch puts the lever in P and holds the machine still while throttle
 * and boom are worked. It also checks that the backhoe's stabilisers stay up with the engine off
 * and go down once it runs. Both tests use MachineTests.Cockpit, which zeroes every action it
 * pressed when disposed.
 */
using System.IO;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The low-profile loader CAT_R2900XE, its XE drive and arm with the R2900's gearbox (LPR2900GearBox);
// and the backhoe loader's stabilisers.
public class LowProfileTests
{
    [Fact]
    public void TheLowProfileLoaderDrivesInDAndItsParkingSwitchPutsItsLeverInPAndHoldsIt()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.LowProfile)))
        {
            // Fetched once and reused, so both speed checks read the same rigid body.
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            cockpit.Drive(2.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "0.7 Vehicle_Throttle 1", "1 Vehicle_Wheel -0.5");
            var gearbox = Assert.IsType<LPR2900GearBox>(Machine().GetInteriorComponent<IGearboxExtended>());
            Assert.Equal(GearboxAutomaticGear.D, gearbox.GetAutomaticMode());
            Assert.True(body.SpeedInKilometersPerHour() > 1f);
            Assert.True(Joint("Steer") < -0.2f);
            // Times restart at zero in each Drive call. After 1.5 s of braking, parking is engaged
            // together with throttle and boom, to show that P holds despite the throttle.
            cockpit.Drive(3f, "0 Vehicle_Throttle 0", "0 Vehicle_Wheel 0", "0 Vehicle_Brake 1", "1.5 Vehicle_Brake 0",
                "1.5 Vehicle_HandbrakeParking 1", "1.6 Vehicle_Throttle 1", "1.6 Machinery_Boom 1");
            Assert.Equal(GearboxAutomaticGear.P, gearbox.GetAutomaticMode());
            Assert.True(body.SpeedInKilometersPerHour() < 0.5f);
            Assert.True(Joint("BoomCylinder") > 0.5f);
        }
    }

    [Fact]
    public void TheBackhoesStabilisersGoDownByTheirLeversOnlyWhileTheEngineRuns()
    {
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_JCB_3CX.xml"))))
        {
            var legs = Machine().GetInteriorComponent<IStabilizers>();
            // With the engine off, half a second on the lever must leave the left leg at exactly
            // 0.
            cockpit.Drive(0.5f, "0 Machinery_StabilizerLeftDown 1");
            Assert.Equal(0f, legs.LeftPositionRatio);
            cockpit.Drive(3f, "0 Machinery_StabilizerLeftDown 0", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0",
                "1.5 Machinery_StabilizerLeftDown 1", "1.5 Machinery_StabilizerRightDown 1");
            // Any ratio from 0.3 to 1 is accepted, so a leg that is still travelling after 1.5 s
            // also passes.
            Assert.InRange(legs.LeftPositionRatio, 0.3f, 1f);
            Assert.InRange(legs.RightPositionRatio, 0.3f, 1f);
        }
    }
}
