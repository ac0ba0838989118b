/*
 * Drives the electric van in the Mine scenario and checks three things. The motor moves nothing
 * until the key is on. With the key on and the van in drive it passes 10 km/h. Its engine is the
 * electric component and its tank reports no fuel rate.
 */
using VehicleDynamics;
using Xunit;
using static MachineTests;

// The electric van (ElectricConfigurableMotorVehicle, ElectricEngineComponent, DummyFuelTank).
public class ElectricVanTests
{
    [Fact]
    public void TheMotorDrivesOnlyWithTheKeyOnAndBurnsNoFuel()
    {
        var exercise = ExerciseWith(Host.Vehicles.ElectricVan);
        // The scenario must be set before the cockpit is built from the exercise.
        exercise["SCENARIO"] = "Mine";
        using (var cockpit = new Cockpit(exercise))
        {
            var body = Machine().GetInteriorComponent<IVehicleRigidbody>();
            cockpit.Drive(1.5f, "0 Gearbox_Drive 1", "0.1 Gearbox_Drive 0", "0.2 Vehicle_Throttle 1");
            // With drive selected and the throttle at 1 but no key, the speed stays exactly 0.
            Assert.Equal(0f, body.SpeedInKilometersPerHour());
            cockpit.Drive(3f, "0 Vehicle_Throttle 0", "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0",
                "0.7 Gearbox_Drive 1", "0.8 Gearbox_Drive 0", "1 Vehicle_Throttle 1");
            Assert.True(body.SpeedInKilometersPerHour() > 10f);
            Assert.IsType<ElectricEngineComponent>(Machine().GetInteriorComponent<IEngine>());
            // The fuel tank's rate stays 0 even though the van has been driving.
            Assert.Equal(0f, Machine().GetInteriorComponent<IFuelTank>().FuelRate);
        }
    }
}
