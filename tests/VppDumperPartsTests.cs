/*
 * Tests for two VPP machines driven through timed cockpit input under the Mine scenario. The
 * CAT_775G_VPP's throttle lock, retarder, preselected gear and keyboard-raised box are read from
 * its interior components. The hauler's speed limiter and the infraction for working the box lever
 * in gear are checked through its speed and the captured log.
 */
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics.Specialized;
using Xunit;
using static MachineTests;

// The mechanical VPP dump truck CAT_775G_VPP: VPP's dumper control under its throttle lock and brakes, its preselected
// gears and its box on VPP's keyboard example; the hauler's detector of the box's lever worked with the box up.
public class VppDumperPartsTests
{
    [Fact]
    public void TheThrottleLockHoldsUntilTheBrakeTheRetarderBrakesAndTheKeyboardRaisesTheBoxInD1()
    {
        var exercise = ExerciseWith(Host.Vehicles.VppDumper);
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var throttleLock = Machine().GetInteriorComponent<IDumperVPPLockThrottle>();
            var gearbox = (DumperVPPGearboxComponent)Machine().GetInteriorComponent<IGearbox>();
            var control = ((Vehicle)Machine()).VehicleBase.GetComponent<DumperExtendedControl>();
            // Key on, a press of Drive, one shift up, then full throttle; the throttle lock is set
            // at 3.5 s and the throttle released at 4.5 s.
            cockpit.Drive(6f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "1 Gearbox_Drive 1", "1.1 Gearbox_Drive 0",
                "1.5 Gearbox_GearShiftUp 1", "1.6 Gearbox_GearShiftUp 0", "2 Vehicle_Throttle 1", "3.5 Machinery_LockedThrottle 1", "4.5 Vehicle_Throttle 0");
            // The gear preselected after that sequence is 4.
            Assert.Equal(4, gearbox.PreselectedGear);
            Assert.True(throttleLock.IsThrottleLocked);
            // A brief emergency brake, release of the lock and a retarder pedal at 0.6 follow.
            cockpit.Drive(3f, "0 Machinery_EmergencyBrake 0.3", "0.3 Machinery_EmergencyBrake 0", "0.5 Machinery_LockedThrottle 0", "1 Machinery_RetarderPedal 0.6");
            Assert.False(throttleLock.IsThrottleLocked);
            // The rear brakes exceed 0.4 with the retarder pedal at 0.6.
            Assert.True(control.effectiveRearBrakes > 0.4f);
            // Eight seconds of full emergency brake bring the truck to a stop before the box is
            // raised.
            cockpit.Drive(8f, "0 Machinery_RetarderPedal 0", "0 Machinery_EmergencyBrake 1");
            // stopped, Home pressed: the box rises
            UnityEngine.Input.SetKey(UnityEngine.KeyCode.Home, true);
            cockpit.Drive(0.2f);
            UnityEngine.Input.SetKey(UnityEngine.KeyCode.Home, false);
            cockpit.Drive(4f);
            Assert.True(Machine().GetInteriorComponent<IDumper>().DumpPosition > 0.5f);
            // With the box raised, the automatic mode reads D1.
            Assert.Equal(GearboxAutomaticGear.D1, gearbox.GetAutomaticMode());
        }
    }

    [Fact]
    public void TheHaulersLimiterHoldsFiveKmhAndTheBoxLeverWorkedInGearFires()
    {
        var exercise = ExerciseWith(Host.Vehicles.HaulerEH5000);
        exercise["SCENARIO"] = "Mine";
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(exercise))
        {
            cockpit.Drive(5f, "0 Vehicle_Handbrake 1", "0.2 Vehicle_Key1 1", "0.4 Vehicle_Key2 1", "0.7 Vehicle_Key2 0", "1 Vehicle_Handbrake 0",
                "1.2 Gearbox_GearShiftUp 1", "1.3 Gearbox_GearShiftUp 0", "1.5 Vehicle_Throttle 1");
            // After five seconds of full throttle in gear, the speed stays between 4 and 5.6 km/h.
            Assert.InRange(Machine().GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), 4f, 5.6f);
            // The trailing space keeps this from matching longer infraction numbers that begin
            // with 35.
            Assert.False(log.Has("Infraction 35 "));
            cockpit.Drive(3f, "0 Machinery_Dump 1", "0 Machinery_FixDumpUp 1");
            Assert.True(log.Has("Infraction 35 (35, Security)"));
        }
    }
}
