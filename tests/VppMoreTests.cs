using VehicleDynamics;
using VehiclePhysics.Specialized;
using Xunit;
using static VppTests;

// Group 8's other Vehicle Physics Pro vehicles, chosen by the exercise and driven as the trainee does.
public class VppMoreTests
{
    [Fact]
    public void TheDieselElectricMiningTruckLeavesParkOnTheBrakeDrivesOnItsMotorsAndBrakes()
    {
        Start("Exercise_Caterpillar_798AC.xml");
        try
        {
            var truck = Vehicles().MainVehicle;
            Assert.IsType<DieselElectricConfigurableMotorVehicle>(truck.Dynamics);
            Assert.IsType<VPDieselElectricController2>(truck.VehicleBase);
            HudTests.Drive(4.5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Vehicle_Brake 1",
                "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Brake 0", "1.6 Vehicle_Throttle 1");
            Assert.True(truck.GetInteriorComponent<IEngine>().IsWorking());
            float speed = truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            Assert.InRange(speed, 8f, 64f);
            HudTests.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(truck.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < speed - 5f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Brake", "Vehicle_Throttle");
        }
    }
}
