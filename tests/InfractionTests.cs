/*
 * Boots the dumper, feeds it scripted drives from text files and checks the infractions logged and
 * the service's counts and points per category, which start from 100 in each. The last test shows
 * that an exercise's own list of infractions chooses the detectors, and that when the list is
 * cleared the machine's filter does.
 */
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using UnityEngine;
using Xunit;

// The detectors raise the infractions of the machine's drive, the infraction service scores them.
public class InfractionTests
{
    /// <summary>
    /// It is resolved on each call, so a test gets the service of its latest Start.
    /// </summary>
    static IInfractionService Service() => Host.Boot.Context.Container.Resolve<IInfractionService>();

    /// <summary>
    /// Each script line is split on whitespace and rejoined with single spaces, so
    /// "1.5\tVehicle_Throttle  1" becomes "1.5 Vehicle_Throttle 1"; blank lines and lines starting
    /// with # are dropped.
    /// </summary>
    static void Drive(string file, float seconds) => HudTests.Drive(seconds, File.ReadAllLines(Path.Combine(Application.dataPath, file))
        .Select(l => string.Join(" ", l.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)))
        .Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray());

    [Fact]
    public void TheDumpersRuleBreakingDriveIsRaisedByItsDetectorsAndScored()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            Drive("Infractions.txt", 11.5f);
            Assert.IsType<InfractionService>(Service());
            Assert.False(log.Has("has been instanced twice"));
            Assert.True(log.Has("Infraction AccelerateInNeutralGear (3, Efficiency)"));
            Assert.True(log.Has("Infraction DrivingWithHandbrake (1, Security)"));
            Assert.True(log.Has("Infraction SettedSpeedLimit (5, Security)"));
            Assert.Equal(1, Service().Count(Category.Efficiency));
            // One efficiency infraction costs 5 points, leaving 95, while each security infraction
            // costs 10.
            Assert.Equal(100 - 5, Service().EfficiencyCurrentPoints);
            Assert.Equal(100 - 10 * Service().Count(Category.Security), Service().SecurityCurrentPoints);
        }
    }

    [Fact]
    public void ACleanDriveRaisesNoInfraction()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            Drive("Drive.txt", 7f);
            Assert.True(log.Has("[Infractions] DrivingWithHandbrake enabled"));
            Assert.False(log.Lines.Exists(l => l.StartsWith("Infraction ")));
            Assert.Equal(0, Service().Count(Category.Security) + Service().Count(Category.Efficiency));
            Assert.Equal(100, Service().SecurityCurrentPoints);
        }
    }

    [Fact]
    public void TheExercisesListOrElseTheMachinesFilterChoosesTheDetectors()
    {
        var context = Host.Boot.Project.Resolve<IContextService>();
        using (var log = new LogCapture())
        {
            // The exercise scores the accelerating in neutral only
            Host.Boot.Start();
            // Set after Start, this list with a single entry worth 7 points enables only the
            // neutral-gear detector, so one such infraction leaves 93 efficiency points.
            context.ExerciseInfractions = new[] { new InfractionData { ID = "003", Points = "7" } };
            Drive("Infractions.txt", 4f);
            Assert.True(log.Has("[Infractions] AccelerateInNeutralGear enabled (1 kinds)"));
            Assert.False(log.Has("[Infractions] DrivingWithHandbrake enabled"));
            Assert.Equal(100 - 7, Service().EfficiencyCurrentPoints);
        }
        using (var log = new LogCapture())
        {
            // Free practice: the dumper's filter, not the forklift's
            Host.Boot.Start();
            // A null list falls back to the machine's filter, which enables three kinds and not
            // the forklift's detector.
            context.ExerciseInfractions = null;
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Assert.True(log.Has("[Infractions] AccelerateInNeutralGear enabled (3 kinds)"));
            Assert.False(log.Has("DirectionChangeWithElevatedForks enabled"));
        }
    }
}
