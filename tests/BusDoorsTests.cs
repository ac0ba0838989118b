using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static VppTests;

// The urban bus of the vehicle database: its doors, their brakes' hold, the wheelchair ramp and its passengers.
public class BusDoorsTests
{
    [Fact]
    public void TheBusOpensItsDoorsAndRampAtTheStopWherePassengersGetOnAndOff()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Urban_Bus.xml");
            try
            {
                // The 18 s drive follows the input lines of UrbanBus.txt.
                HudTests.Drive(18f, CraneTests.Lines("UrbanBus.txt"));
                Assert.True(log.Has("front door open, back door closed, ramp Retracted, brakes held by the doors, animators True False"));
                Assert.True(log.Has("The bus stands at BusStop: 1 passengers get on; the passengers that asked for the stop get off: Common"));
                // The back door held 2 s opens with the ramp; a short press takes the ramp in and closes the door
                Assert.True(log.Has("front door open, back door open, ramp Extended"));
                Assert.True(log.Has("front door open, back door closed, ramp Retracting"));
                Assert.True(log.Has("Sound Entrance_Ramp starts on the machine"));
                Assert.True(log.Has("The bus leaves BusStop"));
                var ramp = Vehicles().MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
                // After the bus leaves the stop, the ramp must be fully in and the data bus must
                // report its status as 0.
                Assert.True(ramp.IsFullyRetracted);
                Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.StatusRamp, out var status) && (int)status.Value == 0);
            }
            finally
            {
                // This runs in finally, so a failed assert does not leave the key and throttle
                // held for the next test.
                Release("Vehicle_Key1", "Vehicle_Throttle");
            }
        }
    }
}
