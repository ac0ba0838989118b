using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

// The session recorded in the simulation mode and played back in the Replay mode.
public class ReplayTests
{
    /// <summary>
    /// Replay mode is started from this exercise file under the data folder, not from the exercise
    /// that was recorded.
    /// </summary>
    static string ReplayMode => Path.Combine(Application.dataPath, "Replay.xml");
    /// <summary>
    /// A relative path; the session writes its recording here when the host quits.
    /// </summary>
    const string Recording = "Temp/replay_1.smkrz";

    // Once the exercise runs, the trainee's machine is moved 6 m forward in two seconds; then the trainee quits, which
    // writes the recording. Gives the machine's id and where it ended.
    static (int id, Vector3 position) RecordADrive()
    {
        Host.Boot.Start();
        var orchestrator = Host.Boot.Context.Container.Resolve<IOrchestrator>();
        // Waits at most 5 s of game time for the orchestrator. If it never becomes ready, the
        // drive still runs, and the asserts below are what fail.
        for (float end = Time.time + 5f; !orchestrator.OrchestratorReady && Time.time < end; )
            EngineLoop.Frame(Host.Program.FrameStep);
        var machine = ((Component)Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle).transform;
        for (int frame = 1; frame <= 120; frame++)
        {
            // Frame 120 puts the machine at z = 120 × 0.05 = 6 m. Setting the transform directly
            // gives a known, repeatable path.
            machine.position = new Vector3(0, 0, frame * 0.05f);
            EngineLoop.Frame(Host.Program.FrameStep);
        }
        // Read before Quit, because the recording is only written when the session quits.
        var recorded = (machine.GetComponent<RegistrableIdentity>().InstanceID, machine.position);
        Host.Boot.Quit();
        return recorded;
    }

    [Fact]
    public void TheReplayScreensSliderRewindsAndPausesWhereItIsSet()
    {
        var (id, recorded) = RecordADrive();
        try
        {
            Host.Replay.Play(ReplayMode);
            EngineLoop.Run(2f, Host.Program.FrameStep);
            var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
            Transform machine = replay.GetReplayObjectById(id).transform;
            // Setting the slider to 1 jumps to the end of the recording. The replay must then be
            // paused, with the machine at its last recorded position.
            Assert.True(Host.Screens.Widget("slider", 1f));
            Assert.False(replay.IsPlaying);
            Assert.True(Vector3.Distance(recorded, machine.position) < 0.1f, recorded + " " + machine.position);
            // Setting the slider to 0 rewinds to index 0. There the machine is near its first
            // recorded z of 0.05 m, well under 1 m.
            Host.Screens.Widget("slider", 0f);
            EngineLoop.Run(0.5f, Host.Program.FrameStep);
            Assert.Equal(0, replay.CurrentReplayIndex);
            Assert.True(machine.position.z < 1f, machine.position.ToString());
        }
        finally { Host.Replay.Stop(); }
    }

    [Fact]
    public void TheMachinesDriveIsRecordedAndPlayedBackFrameByFrameToTheRecordingsEnd()
    {
        var (id, recorded) = RecordADrive();
        Assert.True(File.Exists(Recording));
        using (var log = new LogCapture())
        {
            try
            {
                Host.Replay.Play(ReplayMode);
                EngineLoop.Run(1f, Host.Program.FrameStep);
                var replay = Host.Boot.Context.Container.Resolve<ISceneReplayService>();
                Assert.True(replay.IsPlaying);
                Transform machine = replay.GetReplayObjectById(id).transform;
                // After 1 s the machine must be partway along. It has left the start and is still
                // at least 1 m short of the 6 m end, so it has not jumped ahead.
                Assert.InRange(machine.position.z, 0.01f, recorded.z - 1f);
                // Running for a further LastReplayTime seconds, on top of the second already
                // played, overshoots the end. Playback therefore has to stop there by itself.
                EngineLoop.Run(replay.LastReplayTime, Host.Program.FrameStep);
                Assert.False(replay.IsPlaying);
                Assert.Equal(replay.LastReplayIndex, replay.CurrentReplayIndex);
                Assert.True(Vector3.Distance(recorded, machine.position) < 0.1f, recorded + " " + machine.position);
                Assert.True(log.Has("The recording ends at frame " + replay.LastReplayIndex));
            }
            finally { Host.Replay.Stop(); }
        }
    }

    // Every machine's pieces are marked for the replay: the excavator's session is recorded whole, and the replay
    // creates the recorded machine again and puts its bodies back
    [Fact]
    public void AnExcavatorsSessionIsRecordedWithAllItsPiecesAndPlayedBackOnTheExcavator()
    {
        using (var log = new LogCapture())
        {
            Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_374.xml")));
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Host.Boot.Quit();
            Assert.True(log.Has("ReplayRecordController Vehicles/CAT_374/Root(Clone): TRANSFORM"));
            // No recorded piece may be missing its replay identity.
            Assert.False(log.Has("doesn't contains a ReplayIdentity"));
            try
            {
                Host.Replay.Play(ReplayMode);
                EngineLoop.Run(1f, Host.Program.FrameStep);
                Assert.True(log.Has("SceneReplayService Vehicles/CAT_374/Physics(Clone): AGX_RIGIDBODIES"));
                // The replay must rebuild the exercise with the recorded vehicle type.
                Assert.Equal("CAT_374", Host.Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres["VEHICLE_TYPE"]);
            }
            finally { Host.Replay.Stop(); }
        }
    }

    // The Replay mode's camera service puts the instructor's and the observer's views at the replayed machine's seat
    [Fact]
    public void TheReplaysInstructorAndObserverViewsSitAtTheReplayedMachinesDriverSeat()
    {
        RecordADrive();
        try
        {
            Host.Replay.Play(ReplayMode);
            EngineLoop.Run(1.5f, Host.Program.FrameStep);
            // Replay mode binds the replay implementation of the camera service, not the
            // simulation one.
            var cameras = Assert.IsType<AWSReplayCameraService>(Host.Boot.Context.Container.Resolve<IAWSCameraService>());
            Assert.True(cameras.IsServiceReady);
            foreach (var camera in new[] { cameras.PILogicCamera, cameras.POLogicCamera })
                Assert.Equal("DriverSeat", ((Component)camera).transform.parent.name);
        }
        finally { Host.Replay.Stop(); }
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
            // Keeps the first half of the file, for example 500 of 1000 bytes, so the read runs
            // out partway through.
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
                // A failed load must leave the orchestrator not ready.
                Assert.False(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
            }
            finally { Host.Replay.Stop(); }
        }
    }

    // Records the object for its frames, changed at each frame by change, writes it as the recording does, and loads
    // the players of a copy of it from what was written.
    internal static ReplayPlayController RecordAndLoad(System.Func<GameObject> make, System.Action<GameObject, int> change, int frames = 10)
    {
        var recorded = make();
        var container = new DiContainer();
        var recording = new ReplayRecordController(recorded, container, false);
        for (int frame = 0; frame < frames; frame++)
        {
            change(recorded, frame);
            // Records after the change, so each frame stores the state set for that frame.
            recording.Record(frame);
        }
        var file = new MemoryStream();
        recording.ToFile(new BinaryWriter(file), true);
        // Rewinds the stream so reading starts at the object's header.
        file.Position = 0;
        var reader = new BinaryReader(file);
        Assert.Equal(ReplayRecordController.ObjectTag, reader.ReadString());
        // Skips the rest of the header in the order it was written, so the reader is left at the
        // recorders' data.
        reader.ReadString(); reader.ReadInt32(); reader.ReadString(); reader.ReadBoolean();
        // A fresh object from make() shows only what is played back, not what change left on the
        // recorded one. The last frame index is frames - 1.
        return new ReplayPlayController(make(), reader, container, frames - 1);
    }

    // A recorder looks at every Rate-th frame and writes only the frames in which its data changed; its player holds
    // each recorded frame up to the next one. Here the active status of a hierarchy (looked at every third frame).
    [Fact]
    public void AHierarchysActiveStatusIsRecordedOnTheFramesItChangesAndPlayedBackUpToTheNext()
    {
        GameObject Barrier()
        {
            var go = new GameObject("Barrier");
            go.AddComponent<MultiTag>().Tags.Add(Tags.ReplayMultipleActiveStatus);
            new GameObject("Arm").transform.SetParent(go.transform);
            return go;
        }
        // The arm is active on frames 0–3. Sampling at 0, 3, 6 and 9 sees a change only at 0
        // (active) and 6 (inactive), which gives 2 recorded frames. Play(5) still holds frame 0's
        // value, although the arm was off by then.
        var playback = RecordAndLoad(Barrier, (go, frame) => go.transform.GetChild(0).gameObject.SetActive(frame < 4));
        var arm = playback.GameObject.transform.GetChild(0).gameObject;
        Assert.Contains(RecorderID.ACTIVE_MULTIPLE_STATUS, playback.Recorders);
        Assert.Equal(2, playback.GameObject.GetComponent<ReplayMultipleActiveStatusPlayer>().RecordedFrames);
        playback.Play(5);
        Assert.True(arm.activeSelf);
        playback.Play(6);
        Assert.False(arm.activeSelf);
        // Playing backwards returns to the frame-0 value.
        playback.Play(2);
        Assert.True(arm.activeSelf);
    }

    // The dumper's load shows as one of its sand mounds: the recorder (every 15th frame) writes the mound shown when it
    // changes, and that all are hidden (an emptied dump body) as its own value; the player shows that mound only.
    [Fact]
    public void TheDumpBodysLoadIsRecordedAsTheSandMoundShownAndAnEmptiedBodyHidesThemAll()
    {
        GameObject DumpBody()
        {
            var go = new GameObject("DumpBody");
            var load = go.AddComponent<LoadHandler>();
            load.sandMounds = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                load.sandMounds[i] = new GameObject("Mound" + i);
                load.sandMounds[i].transform.SetParent(go.transform);
            }
            // Every mound starts hidden, so frame 0 records the all-hidden value.
            load.HideSandMound();
            return go;
        }
        // Loaded at frame 10 to the second mound, then emptied at frame 25
        var playback = RecordAndLoad(DumpBody, (go, frame) =>
        {
            if (frame == 10) go.GetComponent<LoadHandler>().SetSandMound(1);
            if (frame == 25) go.GetComponent<LoadHandler>().HideSandMound();
        }, 40);
        var mounds = playback.GameObject.GetComponent<LoadHandler>().sandMounds;
        Assert.Contains(RecorderID.DUMPER_BUCKET_LOAD, playback.Recorders);
        // Sampling at 0, 15 and 30 catches the load of frame 10 only at 15, and the emptying of
        // frame 25 only at 30. Frame 20 holds mound 1, and frames 35 and 5 show all mounds hidden.
        playback.Play(20);
        Assert.Equal(new[] { false, true, false }, mounds.Select(m => m.activeSelf));
        playback.Play(35);
        Assert.Equal(new[] { false, false, false }, mounds.Select(m => m.activeSelf));
        playback.Play(5);
        Assert.Equal(new[] { false, false, false }, mounds.Select(m => m.activeSelf));
    }
}
