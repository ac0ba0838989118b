using UnityEngine;
using Xunit;

// Group 53: files that stand alone.
public class MiscJobsTests
{
    [Fact]
    public void RotateContinuouslySpinsAtItsRotationsPerMinute()
    {
        Host.Boot.Start();
        var spinner = new GameObject("Spinner").AddComponent<RotateContinuosly>();
        spinner.rotationsPerMinute = 10f;
        EngineLoop.Run(0.5f, Host.Program.FrameStep);
        Assert.Equal(30f, spinner.transform.eulerAngles.y, 1);
    }
}
