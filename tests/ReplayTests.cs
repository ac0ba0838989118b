using System.Globalization;
using System.IO;
using System.Linq;
using AGXUnity;
using TellaDor.Services;
using VehicleDynamics;
using UnityEngine;
using Xunit;

// Group 47: the session recorded in the simulation mode and played back in the Replay mode.
public class ReplayTests
{
    static string ReplayMode => Path.Combine(Application.dataPath, "Replay.xml");
    const string Recording = "Temp/replay_1.smkrz";

    // Once the exercise runs, drives the dumper forward for a few seconds and quits, which writes the recording; gives where the chassis ended.
    static Vector3 RecordADrive()
    {
        Host.Boot.Start();
        var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
        for (float end = Time.time + 5f; !orchestrator.OrchestratorReady && Time.time < end; )
            EngineLoop.Frame(Host.Program.FrameStep);
        var lines = new[] { "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Gearbox_Neutral 1",
            "1.1 Gearbox_Neutral 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Throttle 1", "3.5 Vehicle_Throttle 0" }.Select(l => l.Split(' '));
        var input = new Host.InputFile(lines.Select(p =>
            (float.Parse(p[0], CultureInfo.InvariantCulture) + Time.time).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2]));
        for (float end = Time.time + 4f; Time.time < end; EngineLoop.Frame(Host.Program.FrameStep))
            input.Apply();
        // The trainee lets go, so that the next run starts from rest
        foreach (var p in lines)
            Rewired.ReInput.players.GetPlayer(0).SetActionValue(p[1], 0f);
        EngineLoop.Frame(Host.Program.FrameStep);
        Vector3 chassis = Chassis().position;
        Host.Boot.Quit();
        return chassis;
    }

    // The chassis of the trainee's machine: the body under its model (the vehicle service's, the replay's graphic vehicle)
    static Transform Chassis(GameObject machine) => System.Array.Find(machine.GetComponentsInChildren<RigidBody>(), b => b.name == "Chassis").transform;
    static Transform Chassis() => Chassis(((Component)Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.Dynamics).gameObject);

    [Fact]
    public void TheDumpersDriveIsRecordedAndPlayedBackFrameByFrameToTheRecordingsEnd()
    {
        Vector3 recorded = RecordADrive();
        Assert.True(recorded.magnitude > 0.5f);
        Assert.True(File.Exists(Recording));
        using (var log = new LogCapture())
        {
            try
            {
                Host.Replay.Play(ReplayMode);
                EngineLoop.Run(1f, Host.Program.FrameStep);
                var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
                Assert.True(replay.IsPlaying);
                Transform chassis = Chassis(replay.GraphicVehicles[0]);
                Assert.True(chassis.position.magnitude < recorded.magnitude);
                EngineLoop.Run(replay.LastReplayTime, Host.Program.FrameStep);
                Assert.False(replay.IsPlaying);
                Assert.Equal(replay.LastReplayIndex, replay.CurrentReplayIndex);
                Assert.True(Vector3.Distance(recorded, chassis.position) < 0.2f);
                Assert.True(log.Has("The recording ends at frame " + replay.LastReplayIndex));
            }
            finally { Host.Replay.Stop(); }
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AMissingOrCutShortRecordingStopsTheReplaysLoadThroughTheFailurePath(bool cutShort)
    {
        if (cutShort)
        {
            RecordADrive();
            byte[] file = File.ReadAllBytes(Recording);
            File.WriteAllBytes(Recording, file[..(file.Length / 2)]);
        }
        else
            File.Delete(Recording);
        using (var log = new LogCapture())
        {
            try
            {
                Host.Replay.Play(ReplayMode);
                EngineLoop.Run(1f, Host.Program.FrameStep);
                Assert.True(log.Has("The load stopped at IServicesLoaderPlugin"));
                Assert.True(log.Has("[SMK 48.2]"));
                Assert.False(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
            }
            finally { Host.Replay.Stop(); }
        }
    }
}
