using AGXUnity;
using AGXUnity.Utils;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The machines' aids beside their drive and tool: the loaders' stability and bucket, the mining truck's throttle lock.
public class MachineToolsTests
{
    /// <summary>
    /// Reads the y of the user-set centre-of-mass offset on the FakeVehicle chassis beside the
    /// machine; if that path is missing, Find returns null and GetComponent throws.
    /// </summary>
    static float CentreOfMass(Component machine) =>
        machine.transform.parent.Find("FakeVehicle/Chassis").GetComponent<RigidBody>().MassProperties.CenterOfMassOffset.UserValue.y;

    // The machine's body rolled (deg) on its side, as on a side slope
    static void Roll(Transform chassis, float degrees) =>
        chassis.GetComponent<RigidBody>().Native.setRotation(Quaternion.Euler(0f, 0f, degrees).ToHandedQuat());

    [Fact]
    public void TheLoadersCentreOfMassRisesWithTheBoomAndTheDozersBladeLoweredDragsAndPushesTheSoil()
    {
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.SkidSteer)))
        {
            var arm = (Component)Machine().GetInteriorComponent<IWheelLoaderAGX>();
            // The contact material is read through the private field contactMatWithGranular;
            // renaming that field breaks this test.
            var material = (ContactMaterial)typeof(BucketParticleRetainerComponent).GetField("contactMatWithGranular",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(arm.GetComponent<BucketParticleRetainerComponent>());
            cockpit.Drive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Vehicle_Throttle 1");
            Assert.Equal(0.5f, CentreOfMass(arm), 2);
            // With the boom down the material adheres; once the boom is raised, its adhesion must
            // be exactly 0.
            Assert.True(material.AdhesiveForce > 0f);
            cockpit.Drive(3f, "0 Machinery_Boom 1");
            Assert.True(CentreOfMass(arm) > 0.7f);
            Assert.Equal(0f, material.AdhesiveForce);
        }
        // The wheel loader on a side slope: its centre of mass rises with the roll only once the boom is raised
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.WheelLoader)))
        {
            var arm = (Component)Machine().GetInteriorComponent<IWheelLoaderAGX>();
            var chassis = arm.transform.parent.Find("FakeVehicle/Chassis");
            cockpit.Drive(1f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Vehicle_Throttle 1");
            // Rolled 15 degrees about z, then given half a second for the offset to follow.
            Roll(chassis, 15f);
            cockpit.Drive(0.5f);
            Assert.Equal(1f, CentreOfMass(arm), 2);
            cockpit.Drive(2f, "0 Machinery_Boom 1");
            // One more tenth of a second after the boom drive before the offset is read.
            cockpit.Drive(0.1f);
            Assert.Equal(1.45f, CentreOfMass(arm), 1);
            // The chassis is rolled back level before the cockpit is disposed.
            Roll(chassis, 0f);
        }
        // The dozer on a deformable terrain: its blade lowered drags on the ground and pushes soil as it drives, raised
        // it lets it go
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_CAT_D6XE_Terrain.xml"))))
        {
            var blade = ((Component)Machine().GetInteriorComponent<IDozerBlade>()).GetComponent<BladeMassDetector>();
            var edge = blade.transform.parent.GetComponentInChildren<BladeDraggingTrigger>();
            // The hand accelerator from 1.5 s moves it in Drive with the blade never raised.
            cockpit.Drive(3.5f, StartInDrive.Append("1.5 Machinery_HandAccelerator 1").ToArray());
            Assert.True(edge.IsDragging());
            Assert.True(blade.GetTotalMass() > 100f);
            cockpit.Drive(1.5f, "0 Machinery_HandAccelerator 0", "0 Machinery_BladeLift 1");
            Assert.False(edge.IsDragging());
            Assert.Equal(0f, blade.GetTotalMass());
        }
    }

    [Fact]
    public void TheMiningTrucksThrottleLockTakesOnlyAtSpeedAtFullThrottleAndTheBrakeEndsIt()
    {
        VppTests.Start("Exercise_Caterpillar_798AC.xml");
        try
        {
            var throttleLock = VppTests.Vehicles().MainVehicle.Dynamics.GetInteriorComponent<IDumperVPPLockThrottle>();
            HudTests.Drive(3.5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Vehicle_Brake 1",
                "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Brake 0", "3 Machinery_LockedThrottle 1");
            // At a standstill the button does not lock
            Assert.False(throttleLock.IsThrottleLocked);
            // The throttle is held 2.4 s to gain speed before the button is pressed; the button is
            // then released and the lock must stay.
            HudTests.Drive(3f, "0 Machinery_LockedThrottle 0", "0.1 Vehicle_Throttle 1", "2.5 Machinery_LockedThrottle 1", "2.7 Machinery_LockedThrottle 0");
            Assert.True(throttleLock.IsThrottleLocked);
            // The throttle is let go at 0 s and the brake applied at 0.2 s; the lock must be off
            // after both.
            HudTests.Drive(0.5f, "0 Vehicle_Throttle 0", "0.2 Vehicle_Brake 1");
            Assert.False(throttleLock.IsThrottleLocked);
        }
        finally
        {
            // Every action the scripts may leave held is zeroed, even when an assert failed
            // mid-drive.
            VppTests.Release("Vehicle_Key1", "Vehicle_Brake", "Vehicle_Throttle", "Machinery_LockedThrottle");
        }
    }
}
