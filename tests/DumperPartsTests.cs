using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static MachineTests;

// Issue 27: the CAT 775G's breakdowns on the instructor's buttons and its brakes' and dump body's detectors, downhill.
public class DumperPartsTests
{
    [Fact]
    public void TheHeatedBrakesAFullBrakeAndTheRaisedBodyFireTheirInfractions()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_775G_Brakes.xml"))))
        {
            cockpit.Drive(2.5f, StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            Assert.False(log.Has("Infraction HighBrakeTemperatureDriving"));
            cockpit.Drive(3f, "0 Breakdown_HighBrakeTempDumper 1", "0.1 Breakdown_HighBrakeTempDumper 0", "0.2 Breakdown_LowBatteryDumper 1");
            Assert.True(log.Has("Infraction HighBrakeTemperatureDriving (50, Security)"));
            Assert.True(log.Has("breakdowns [HighBrakeTemperatureDumper LowBatteryDumper]"));
            cockpit.Drive(2f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            Assert.True(log.Has("Infraction 110 (110, Efficiency)"));
            // on the exercise's downhill, without the retarder
            Assert.True(log.Has("Infraction 102 (102, Security)"));
        }
    }
}
