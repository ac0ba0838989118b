using System.IO;
using UnityEngine;
using Xunit;

// Groups 31, 33, 34, 39 and 50: the session's flow from the login to the results, and the modes of the configuration.
public class SessionFlowTests
{
    static string Data(string file) => Path.Combine(Application.dataPath, file);

    [Fact]
    public void AnExerciseFileIsToldFromAConfigurationFileBeforeItsModeIsAsked()
    {
        using (var log = new LogCapture())
        {
            Host.Program.Main(new[] { "0.5", "", Data("Exercise_CAT_374.xml") });
            Assert.False(log.Has("[SimulatorModes]"));
            Assert.True(log.Has("CAT_374"));
        }
    }
}
