using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TellaDor.Services;
using VehicleDynamics;
using Xunit;
using static VppTests;

// The articulated truck of the vehicle database and its semi-trailer, coupled and uncoupled by its fifth wheel.
public class TrailerTests
{
    [Fact]
    public void TheFifthWheelCouplesTheTrailerThatFollowsAndUncouplesItOnlyStandingStill()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Scania_440_art_2_axes.xml");
            try
            {
                var vehicles = Vehicles();
                // This exercise must bring a trailer, or the indexing of Trailers below fails.
                Assert.True(vehicles.HasTrailers);
                HudTests.Drive(15f, CraneTests.Lines("Trailer.txt"));
                // Coupled, the trailer follows the truck with its kingpin on the fifth wheel; the button while moving is refused
                Assert.Contains(log.Lines, l => l.Contains(": coupled, truck 2") && l.Contains("0.0 m from the fifth wheel"));
                Assert.True(log.Has("FifthWheel uncoupling refused while the truck moves"));
                Assert.True(log.Has("IsTrailerBrake True"));
                // Standing still it uncouples, and the truck drives away from the trailer
                Assert.False(vehicles.MainVehicle.Dynamics.GetInteriorComponent<IFifthWheel>().IsCoupled);
                // The data bus mirrors the component: false once uncoupled.
                Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.FifthWheel, out var coupled) && !(bool)coupled.Value);
                // The uncoupled trailer stands still, with its speed exactly 0.
                Assert.Equal(0f, vehicles.Trailers[0].VehicleBase.speed);
                var last = log.Lines.Last(l => l.StartsWith("Trailer at"));
                // The distance is parsed with the invariant culture so the "." decimal reads the
                // same under any locale. More than 8 m means the truck drove away.
                Assert.True(float.Parse(Regex.Match(last, @"([\d.]+) m from").Groups[1].Value, CultureInfo.InvariantCulture) > 8f, last);
            }
            finally
            {
                // Both held actions are released for the next fact.
                Release("Vehicle_Key1", "Vehicle_Throttle");
            }
        }
    }
}
