/*
 * Runs the host as a separate dotnet process with command-line arguments, captures its standard
 * output and asserts substrings of it. Each argument string begins with a number, then an input
 * file, followed by the cockpit configuration and optionally an exercise or the instructor file.
 * One theory covers the boards of several machines. Further tests cover the dumper's reverse lever
 * together with the instructor's load and breakdown, and the consumption graphs, in a single run
 * and with the instructor's station.
 */
using UnityEngine;
using Xunit;

// The cockpit's boards of more machines, and the instructor's graphs.
public class CockpitBoardsAndInstructorGraphsTests
{
    /// <summary>
    /// The working directory is the parent of Application.dataPath, so the relative "data/..."
    /// paths resolve. Standard output is read to its end before WaitForExit, so the child cannot
    /// block on a full pipe. The whole log is returned as one string.
    /// </summary>
    static string Run(string arguments)
    {
        var run = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet", typeof(Host.Program).Assembly.Location + " " + arguments)
            { WorkingDirectory = System.IO.Path.GetDirectoryName(Application.dataPath), RedirectStandardOutput = true });
        string log = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        return log;
    }

    /// <summary>
    /// Each row gives the arguments and two substrings that must both appear in that machine's log.
    /// </summary>
    [Theory]
    [InlineData("10 data/CockpitGrader.txt data/Cockpit.xml data/Exercise_CAT_120_Motograder.xml", "key Drive, engine on 1891 rpm, speed 3.0 km/h", "articulation -4 deg")]
    [InlineData("10 data/CockpitMiningShovel.txt data/Cockpit.xml data/Exercise_Hitachi_EX5500.xml", "engine on 1066 rpm, emergency stop off, prelubricating no, wrong start no, accelerator 0.80", "heavy load on")]
    [InlineData("6 data/CockpitCrane.txt data/Cockpit.xml data/Exercise_Liebherr_LTM_1450.xml", "Crane at 4 s: engine 2000 rpm", "throttle 0.80")]
    [InlineData("7 data/CockpitRG31.txt data/Cockpit.xml data/Exercise_Military_RG31.xml", "batteries on/off, key on, battery light on, lamp test on", "engine on, speed 9.8 km/h")]
    public void AMachinesBoardMovesItThroughItsBabelController(string arguments, string moved, string alsoMoved)
    {
        string log = Run(arguments);
        Assert.Contains(moved, log);
        Assert.Contains(alsoMoved, log);
    }

    [Fact]
    public void TheBoardsReverseLeverBacksTheDumperUpAndItsInputsGoOn()
    {
        // No exercise file is given, so the dumper comes from the cockpit configuration alone.
        string log = Run("9 data/CockpitReverse.txt data/Cockpit.xml");
        Assert.Contains("gear -1 (R)", log);
        Assert.Contains("the machine's body at (0.0, -3.7)", log);
        // the instructor's load and breakdown, after the reverse
        Assert.Contains("load 50 % (22.5 t), breakdowns [LightsFailure]", log);
        // Fails if the word Exception appears anywhere in the output, including a caught exception
        // that was only logged.
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void TheInstructorsConsumptionGraphsSampleTheFuelTanksTelemetry()
    {
        string log = Run("6 data/Drive.txt");
        // Each graph reports, for each series, whether it is shown, its sample count and its last
        // value.
        Assert.Contains("Graph ConsumptionGraph at 6 s: AvgFuelConsumption shown, 5 samples, last 0; CurFuelConsumption shown, 5 samples, last 2.94; Emissions shown, 5 samples, last 77.65; average '0.0'", log);
        Assert.Contains("Graph ConsumptionKmPerLiterGraph at 6 s: AvFuelConsumpInKmPerL shown, 5 samples, last 0; FuelConsumpInKmPerL shown, 5 samples, last 34", log);
        Assert.Contains("Graph ConsumptionLiterHourGraph at 6 s: FuelConsumptionLiterHour shown, 5 samples, last 0.32", log);
        // the instructor's station hears the trainee's telemetry
        log = Run("4 data/Drive.txt data/Instructor.xml");
        Assert.Contains("Graph ConsumptionGraph at 3 s: AvgFuelConsumption shown, 2 samples, last 0; CurFuelConsumption shown, 2 samples", log);
        Assert.Contains("Graph ConsumptionLiterHourGraph at 3 s: FuelConsumptionLiterHour shown, 2 samples", log);
    }
}
