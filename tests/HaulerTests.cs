using VehicleDynamics;
using Xunit;
using static MachineTests;

// The Hitachi EH5000 (RigidFrameHaulerVehicle): its brakes block the start off the parking brake; the cruise,
// preselected at a standstill, holds its speed once set at speed and ends under the brake.
public class HaulerTests
{
    [Fact]
    public void TheParkingBrakeUnblocksTheStartAndTheBrakeEndsTheCruise()
    {
        var exercise = ExerciseWith(Host.Vehicles.HaulerEH5000);
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var engine = Machine().GetInteriorComponent<IEngine>();
            var cruise = Machine().GetInteriorComponent<IAutoSpeedMode>();
            // First start with no parking brake held: the engine must not start.
            cockpit.Drive(1f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0");
            Assert.False(engine.IsWorking());
            // The parking brake is held over the key and released at 0.8 s. At speed, SpeedDown at
            // 3.5 s sets the cruise.
            cockpit.Drive(4f, "0 Vehicle_Handbrake 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.8 Vehicle_Handbrake 0",
                "0.9 Machinery_CruiseMode 1", "1 Machinery_DisableSafetySpeedLimiter 1", "1 Gearbox_GearShiftUp 1", "1.1 Gearbox_GearShiftUp 0",
                "1.2 Vehicle_Throttle 1", "3.5 Machinery_SetSpeed_SpeedDown 1", "3.6 Machinery_SetSpeed_SpeedDown 0");
            Assert.True(engine.IsWorking());
            Assert.Equal(PreselectionAutoSpeedMode.Cruise, cruise.ActiveAutoSpeedMode);
            // The brake drops the cruise back to preselected, not off.
            cockpit.Drive(1f, "0 Vehicle_Throttle 0", "0.2 Vehicle_Brake 1");
            Assert.Equal(PreselectionAutoSpeedMode.CruisePreselected, cruise.ActiveAutoSpeedMode);
        }
    }

    // Its screen's machinery failures panel lights the overheating lamp alone on the instructor's breakdown
    [Fact]
    public void TheOverheatingBreakdownLightsItsLampOnTheFailuresPanel()
    {
        var exercise = ExerciseWith(Host.Vehicles.HaulerEH5000);
        exercise["SCENARIO"] = "Mine";
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(exercise))
        {
            // The parking brake is held before the key, as starting requires. The breakdown input
            // is pressed and released before the lamp is checked.
            cockpit.Drive(3f, "0 Vehicle_Handbrake 1", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "1 Breakdown_Overheating 1", "1.1 Breakdown_Overheating 0");
            Assert.True(log.Has("Failures EngineOverHeating;"));
        }
    }
}
