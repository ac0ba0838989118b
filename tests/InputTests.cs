/*
 * Replays a recorded drive file into a freshly booted host and checks the machine's engine,
 * throttle, steer, gear, service brake and dump body at set times. A second test checks that the
 * platform check service reports no start. RunUntil alternates one Apply of the input file with
 * one engine frame until the clock passes a target. ShiftTime moves each drive line's time onto
 * the current clock, so the file's times count from the start of this run rather than from zero.
 */
using System.IO;
using System.Linq;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.HardwareService;
using TellaDor.Services.VR;
using UnityEngine;
using VehicleDynamics;
using Xunit;

// The trainee drives the machine through Rewired, the input modules and the cockpit's hardware.
public class InputTests
{
    /// <summary>
    /// Resolved afresh on each call, so it returns the dynamics of whichever machine the latest
    /// boot spawned.
    /// </summary>
    static IVehicle Machine() => Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;

    static void RunUntil(float time, Host.InputFile input)
    {
        // Each target is an absolute clock time, so a call that starts past its target runs no
        // frames at all.
        while (Time.time < time)
        {
            input.Apply();
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    [Fact]
    public void TheDriveFileStartsShiftsSteersBrakesAndDumpsTheMachine()
    {
        // The appended line names an action that the final assertion expects the log to report as
        // missing.
        var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "Drive.txt")).Append("0.1 Vehicle_Teleport 1");
        using (var log = new LogCapture())
        {
            Host.Boot.Start();
            // Any line beginning "0.1 " keeps its time as written; every other line is shifted by
            // ShiftTime.
            var input = new Host.InputFile(lines.Select(l => l.StartsWith("0.1 ") ? l : ShiftTime(l)));
            // Every target is taken from Time.time at the call, so the 4, 1.6 and 2.8 second
            // windows run back to back.
            RunUntil(Time.time + 4f, input);
            var machine = Machine();
            Assert.True(machine.GetInteriorComponent<IEngine>().IsWorking());
            Assert.Equal(1f, machine.GetInteriorComponent<IThrotle>().NormalizedThrotle);
            Assert.Equal(-0.5f, machine.GetInteriorComponent<ISteer>().NormalizedSteer, 2);
            Assert.True(machine.GetInteriorComponent<IGearbox>().Gear() >= 1);
            RunUntil(Time.time + 1.6f, input);
            Assert.Equal(1f, machine.GetInteriorComponent<IDumperBrakes>().ServiceBrake);
            RunUntil(Time.time + 2.8f, input);
            Assert.True(((Component)machine).GetComponentsInChildren<AGXUnity.Constraint>(true).First(c => c.name == "DumpUpperCylinder")
                .GetCurrentAngle(AGXUnity.Constraint.ControllerType.Primary) > 0.1f);
            Assert.True(log.Has("no action 'Vehicle_Teleport'"));
        }
    }

    // The drive file's times count from the start of this run
    static string ShiftTime(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps
        // between repeated spaces.
        var parts = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 3 || line.TrimStart().StartsWith("#")) return line;
        // For example, at Time.time 10 the line "1.5 Vehicle_Throttle 1" becomes "11.5
        // Vehicle_Throttle 1".
        float t = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture) + Time.time;
        return t.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + parts[1] + " " + parts[2];
    }

    [Fact]
    public void WithNoPlatformConfiguredThePlatformDoesNotStart()
    {
        Host.Boot.Start();
        var platform = new CheckPlatformService();
        Host.Boot.Project.Inject(platform);
        bool? started = null;
        // An untouched callback leaves started null, which also fails Assert.False, so the
        // callback must have run with false.
        platform.StartPlatform(s => started = s, 0);
        Assert.False(started);
    }
}
