using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static VppTests;

// The mobile crane of the vehicle database, its hook, loads, limiter, cycles, infractions and panels.
public class CraneTests
{
    // An input file's lines, as the host reads them
    internal static string[] Lines(string file) => File.ReadAllLines(Path.Combine(Application.dataPath, file))
        .Select(l => string.Join(" ", l.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)))
        .Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();

    [Fact]
    public void TheCraneRefusesAnOverloadThenMovesThePipeToADownloadZone()
    {
        using (var log = new LogCapture())
        {
            Start("Exercise_Liebherr_LTM_1450.xml");
            try
            {
                // The overload line's 154 % is the load over the chart's figure at 18.1 m: 25.5 /
                // 16.6 = 1.536.
                HudTests.Drive(36f, Lines("Crane.txt"));
                // The container hooked at 18 m is over the chart: the hoist is refused, the alarm sounds
                Assert.True(log.Has("radius 18.1 m, hook 2.0 m, load 25.5 t of 16.6 t (154 %), overload, cargo 2 at 0.00 m, cycle 1 (25.5 t"));
                Assert.True(log.Has("alarm Alarm_100"));
                Assert.True(log.Has("release refused: out of the download zones"));
                // The refused release logs its own line, so exactly two releases succeed.
                Assert.Equal(2, log.Lines.Count(l => l.EndsWith(": released")));
                Assert.True(log.Has("cargo 0 at 0.00 m, cycle 2 (2.5 t"));
                Assert.True(log.Has("loadTypeLifted 'CONCRETE PIPE'"));
                // Each name is matched with its opening bracket so one name cannot match as a
                // prefix of a longer one; the name is the assert's message.
                foreach (var infraction in new[] { "CraneOverload", "CraneDragsCargo", "IncorrectLoadPositionCrane", "SharpMovementWithLoad", "38" })
                    Assert.True(log.Has("Infraction " + infraction + " ("), infraction);
            }
            finally
            {
                // Released in finally so the key is not left on for the next test.
                Release("Vehicle_Key1");
            }
        }
    }
}
