using System.IO;
using UnityEngine;
using Xunit;

// The instructor's station's circuit lines, asked of the trainee's station once the load completes.
public class CircuitLinesTests
{
    [Fact]
    public void TheInstructorsStationDrawsTheCircuitLinesThatTheTraineesStationSends()
    {
        using (var log = new LogCapture())
        {
            try
            {
                // The replay is stopped before the asserts, and the log capture still holds what
                // was logged while it played.
                Host.Replay.Play(Path.Combine(Application.dataPath, "Instructor.xml"));
                EngineLoop.Run(2f, Host.Program.FrameStep);
            }
            finally { Host.Replay.Stop(); }
            // the exercise's line, a little above the floor, in its colour; the sync is gone once it has drawn them
            Assert.True(log.Has("Circuit lines: the instructor's station draws the trainee's line of 3 points ((0.00, 0.02, 0.00), " +
                "(0.00, 0.02, 15.00), (5.00, 0.02, 25.00)), 0.3 m wide, CircuitLineSim RGBA(1.000, 1.000, 0.000, 1.000)"));
            Assert.Null(Object.FindObjectOfType<PICircuitLinesSync>());
        }
    }
}
