using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static VppTests;

// The snow plough of the vehicle database, its blades, their control, hydraulics and floating mode.
public class SnowPlowTests
{
    [Fact]
    public void ThePloughsBladesClearSnowOnTheGroundAndStayPutWithBrokenHydraulics()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Snow_Plough.xml");
            try
            {
                var lines = CraneTests.Lines("SnowPlough.txt");
                // The component is taken before the drive, so the same instance is inspected
                // afterwards.
                var plough = Vehicles().MainVehicle.Dynamics.GetInteriorComponent<ISnowPlow>();
                HudTests.Drive(19f, lines);
                // The lever before the blades' control is on moves nothing
                int lever = log.Lines.FindIndex(l => l.Contains("Input: SnowPlow_Blade_Down = 1"));
                // The first "Snow plough" line after the lever is pressed must still show the
                // control off and the blades up at 0.50 m.
                Assert.Contains("blade control off, blades 0.50 m", log.Lines.Skip(lever).First(l => l.StartsWith("Snow plough")));
                Assert.True(plough.LeftBlade.SnowRemovedAccumulated > 2f);
                // The data bus holds the total cleared volume as a boxed float. It must exceed
                // what the left blade alone removed.
                Assert.True(Host.Boot.Context.Container.Resolve<IDataBusService>().TryRead(DataBusKey.SnowVolumeAccumulated, out var cleared) && (float)cleared.Value > 4f);
                // Broken hydraulics hold the blades on the ground; repaired, they rise; floating, they ride on the ground
                var broken = log.Lines.Where(l => l.Contains("hydraulics failed")).ToList();
                // There must be more than one line while the hydraulics are failed, and every one
                // of them shows the blades on the ground.
                Assert.True(broken.Count > 1 && broken.All(l => l.Contains("blades 0.00 m (on the ground)")));
                // Only lines after the last failure are searched, where the repaired blades are
                // back at 0.50 m.
                Assert.Contains(log.Lines.Skip(log.Lines.FindLastIndex(l => l.Contains("hydraulics failed"))), l => l.Contains("blades 0.50 m, left"));
                Assert.Equal(0f, plough.Lift);
                Assert.True(plough.IsInFloatingMode);
            }
            finally
            {
                // The held key is released so it does not carry into the next fact.
                Release("Vehicle_Key1");
            }
        }
    }
}
