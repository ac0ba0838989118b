/*
 * Runs the mining shovel exercise under a LogCapture and checks engine state, the prelubrication
 * and ignition-failure components, and the lines logged. The first test starts with the emergency
 * stop pressed, then releases it and starts again; the second raises a coolant breakdown once the
 * engine runs.
 */
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The Hitachi EX5500 mining shovel: its emergency stop, prelubrication and wrong start.
public class MiningShovelTests
{
    [Fact]
    public void TheEmergencyStopBlocksTheKeyAndAStartWithTheAcceleratorUpIsWrong()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.MiningShovel)))
        {
            var engine = Machine().GetInteriorComponent<IEngine>();
            cockpit.Drive(2f, "0 Vehicle_EmergencyStop 1", "0.1 Vehicle_Key1 1", "0.3 Vehicle_Key2 1");
            Assert.False(engine.IsWorking());
            // The key turn is expected to leave the hydraulics prelubricating even though the
            // emergency stop keeps the engine off.
            Assert.True(Machine().GetInteriorComponent<IHydraulicsPrelubrication>().IsPrelubricating);
            // The RPM handler set to 0.5 before the key turns is the accelerator-up start, so the
            // engine runs but the failure and infraction are raised.
            cockpit.Drive(3.5f, "0 Vehicle_Key2 0", "0 Vehicle_EmergencyStop 0", "0.1 Vehicle_Key1 0", "0.2 Machinery_RpmHandler 0.5",
                "0.3 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "3 Vehicle_Key2 0");
            Assert.True(engine.IsWorking());
            Assert.True(Machine().GetInteriorComponent<IExcavatorIgnitionFailure>().IsFailing);
            Assert.True(log.Has("Infraction ExcavatorWrongIgnition"));
        }
    }

    // Its screen's machinery failures panel lights the coolant's lamp alone on the instructor's breakdown
    [Fact]
    public void TheCoolantBreakdownLightsItsLampOnTheFailuresPanel()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.MiningShovel)))
        {
            cockpit.Drive(5f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "2.8 Vehicle_Key2 0", "3.5 Breakdown_HighCoolingLiquidTemperature 1", "3.6 Breakdown_HighCoolingLiquidTemperature 0");
            Assert.True(log.Has("Failures CoolingLiquidOverheating;"));
        }
    }
}
