/*
 * Rides the motorcycle exercise started by VppTests and checks its vehicle types, wheel sync,
 * engine, kickstand value on the data bus and body orientation after timed HudTests inputs. One
 * test checks the kickstand start interlock and its logged infraction, then rides, steers and
 * brakes; the other drops the rider with the fall-off lever and gets him up only once the bike
 * lies still. Each releases its held inputs in finally.
 */
using TellaDor.Services;
using TellaDor.Vehicles;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;
using static VppTests;

// The motorcycle of the vehicle database, chosen by the exercise and ridden with its own input rig.
public class MotorcycleTests
{
    [Fact]
    public void TheMotorcycleStartsOffItsKickstandRidesLeansIntoACurveAndBrakes()
    {
        Start("Exercise_Yamaha_YBR_125.xml");
        try
        {
            var bike = Vehicles().MainVehicle;
            Assert.IsType<UserVehicleMotorcycle>(bike);
            Assert.IsType<VPTwoWheelController>(bike.VehicleBase);
            var body = bike.VehicleBase.transform;
            Assert.Equal(2, body.GetComponent<MotorBikeWheelSync>().wheels.Count);
            using (var log = new LogCapture())
            {
                // In gear with the kickstand down the key does not start it, and the kickstand infraction is raised
                HudTests.Drive(1f, "0 Motorcycle_KickStand 1", "0 Gearbox_GearShiftUp 1", "0.1 Gearbox_GearShiftUp 0",
                    "0.2 Vehicle_Key1 1", "0.4 Vehicle_Key2 1", "0.8 Vehicle_Key2 0");
                Assert.False(bike.GetInteriorComponent<IEngine>().IsWorking());
                Assert.True(log.Has("Infraction Kickstand (12, Security)"));
            }
            // Kickstand raised, key pulsed again, full throttle, then a small steer at 3 s: by 6 s
            // the bike should be fast and turned.
            HudTests.Drive(6f, "0 Motorcycle_KickStand 0", "0 Vehicle_Key2 1", "0.3 Vehicle_Key2 0", "0.5 Vehicle_Throttle 1",
                "3 Vehicle_Wheel 0.05");
            Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.KickStand, out DataBusObject kickstand) && !(bool)kickstand.Value);
            float speed = bike.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour();
            Assert.InRange(speed, 30f, 90f);
            // Atan2 of the forward vector's x and z gives the heading in degrees from world +z; 10
            // to 90 means the steer turned it toward +x, to the right.
            Assert.InRange(UnityEngine.Mathf.Atan2(body.forward.x, body.forward.z) * UnityEngine.Mathf.Rad2Deg, 10f, 90f);
            // A right vector pointing down by more than 0.2 means the body leans to the right,
            // into the turn.
            Assert.True(body.right.y < -0.2f);
            HudTests.Drive(1.5f, "0 Vehicle_Throttle 0", "0 Vehicle_Wheel 0", "0 Motorcycle_FrontBrake 1");
            // The front brake must shed more than 20 km/h of the speed read above within 1.5 s.
            Assert.True(bike.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour() < speed - 20f);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Vehicle_Wheel", "Motorcycle_FrontBrake", "Motorcycle_KickStand");
        }
    }

    [Fact]
    public void TheRiderFallsOffTheMotorcycleWhichSlidesToAStopAndGetsUpOnceItLiesStill()
    {
        Start("Exercise_Yamaha_YBR_125.xml");
        try
        {
            var bike = Vehicles().MainVehicle;
            var fall = bike.GetInteriorComponent<IFallOff>();
            HudTests.Drive(3f, "0 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.5 Vehicle_Key2 0", "0.7 Vehicle_Clutch 1", "0.8 Gearbox_GearShiftUp 1",
                "0.9 Gearbox_GearShiftUp 0", "1.1 Vehicle_Clutch 0", "1.2 Vehicle_Throttle 1");
            // the lever again while it slides: the rider stays down
            HudTests.Drive(0.5f, "0 Motorcycle_FallOff 1", "0.1 Motorcycle_FallOff 0", "0.3 Motorcycle_FallOff 1", "0.4 Motorcycle_FallOff 0");
            Assert.True(fall.IsFallOff);
            Assert.False(bike.GetInteriorComponent<IEngine>().IsWorking());
            HudTests.Drive(4f);
            // Four seconds let the bike slide to rest; precision 0 compares the speed rounded to a
            // whole number.
            Assert.Equal(0f, bike.GetInteriorComponent<IVehicleRigidbody>().SpeedInKilometersPerHour(), 0);
            // One more lever press, now that the bike lies still, gets the rider up.
            HudTests.Drive(0.2f, "0 Motorcycle_FallOff 1", "0.1 Motorcycle_FallOff 0");
            Assert.False(fall.IsFallOff);
        }
        finally
        {
            Release("Vehicle_Key1", "Vehicle_Throttle", "Motorcycle_FallOff");
        }
    }
}
