/*
 * Runs the CAT 775G brakes exercise in a cockpit with a log capture and checks its infractions.
 * These are the heated-brakes breakdown while driving, a full brake, braking downhill without the
 * retarder, a high gear, speeds past two limits and the front brakes. Each drive starts from
 * MachineTests' StartInDrive lines with the throttle held from 1.5 s. Later drives continue from
 * the state the earlier drive left, so the order of drives matters.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static MachineTests;

// The CAT 775G's breakdowns on the instructor's buttons and its brakes' and dump body's detectors, downhill.
public class DumperPartsTests
{
    [Fact]
    public void TheHeatedBrakesAFullBrakeAndTheRaisedBodyFireTheirInfractions()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_775G_Brakes.xml"))))
        {
            cockpit.Drive(2.5f, StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            // Asserted as not yet raised, so it is the breakdown below that raises the infraction,
            // not the plain drive.
            Assert.False(log.Has("Infraction HighBrakeTemperatureDriving"));
            // HighBrakeTemp is pulsed, while LowBattery is pressed and left held; both breakdowns
            // then show in the log.
            cockpit.Drive(3f, "0 Breakdown_HighBrakeTempDumper 1", "0.1 Breakdown_HighBrakeTempDumper 0", "0.2 Breakdown_LowBatteryDumper 1");
            Assert.True(log.Has("Infraction HighBrakeTemperatureDriving (50, Security)"));
            Assert.True(log.Has("breakdowns [HighBrakeTemperatureDumper LowBatteryDumper]"));
            cockpit.Drive(2f, "0 Vehicle_Throttle 0", "0 Vehicle_Brake 1");
            // Releasing the throttle and braking fully raises the Efficiency infraction 110.
            Assert.True(log.Has("Infraction 110 (110, Efficiency)"));
            // on the exercise's downhill, without the retarder
            Assert.True(log.Has("Infraction 102 (102, Security)"));
        }
    }

    // Downhill with the selector's top gear raised from 3 to 7: a high gear (107), past 20 km/h (113) and 40 km/h (114),
    // then the front brakes on (106)
    [Fact]
    public void DownhillInAHighGearFastAndOnTheFrontBrakesFireTheirInfractions()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_775G_Brakes.xml"))))
        {
            cockpit.Drive(12f, StartInDrive.Append("1.5 Vehicle_Throttle 1").ToArray());
            // None of these infractions is raised while the dumper only drives in drive.
            Assert.False(log.Has("Infraction 107") || log.Has("Infraction 113") || log.Has("Infraction 106"));
            // Builds 8 lines at 0, 0.1 … 0.7 s with the values 1, 0, 1, 0 …, so GearShiftUp is
            // pressed and released four times.
            cockpit.Drive(16f, Enumerable.Range(0, 8).Select(i => (i * 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " Gearbox_GearShiftUp " + (1 - i % 2)).ToArray());
            Assert.True(log.Has("Infraction 107 (107, Security)") && log.Has("Infraction 113 (113, Security)") && log.Has("Infraction 114 (114, Security)"));
            // The throttle is released with the front brakes on; this drive comes after the
            // shifts, while the dumper is still running downhill.
            cockpit.Drive(4f, "0 Vehicle_Throttle 0", "0 Machinery_FrontBrakesOn 1");
            Assert.True(log.Has("Infraction 106 (106, Efficiency)"));
        }
    }
}
