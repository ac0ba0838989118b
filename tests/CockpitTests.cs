/*
 * Exercises the cockpit's devices against a booted host: the motion platform, the output service
 * when the platform is missing, a Babel board's signals, the instructor's PI events, the debug
 * on-screen board and the VR calibration. The hardware is simulated through static Plugged flags
 * on SMK3DOFHandler and SMKBabel. Each test resets these flags in a finally block, so a failing
 * assert cannot leave a device plugged for the next test. Services are injected from the boot's
 * Project container, so Host.Boot.Start must run first. The VR case runs the host as a separate
 * process with the OpenVR mode argument.
 */
using Rewired;
using TellaDor.Services;
using UnityEngine;
using Xunit;
using Zenject;

// The cockpit's devices, present and absent.
public class CockpitTests
{
    [Fact]
    public void APluggedPlatformEngagesAndKeepsThePoseThatItIsSent()
    {
        Host.Boot.Start();
        // Plugging the 3DOF handler before StartPlatform is what lets the platform engage.
        SMK3DOFHandler.Plugged = true;
        try
        {
            var platform = new PlatformService();
            Host.Boot.Project.Inject(platform);
            bool? started = null;
            // The callback records the start result; it stays null until the platform answers
            // during the frames below.
            platform.StartPlatform(s => started = s, 0);
            EngineLoop.Run(0.2f, Host.Program.FrameStep);
            // The resulting command, roll and pitch are read back from the handler's statics, not
            // from the service.
            platform.UpdatePitch(0.2f, -0.4f);
            Assert.True(started);
            Assert.Equal(1, SMK3DOFHandler.Command);
            Assert.Equal(0.6f, SMK3DOFHandler.Roll, 3);
            Assert.Equal(0.3f, SMK3DOFHandler.Pitch, 3);
        }
        finally { SMK3DOFHandler.Plugged = false; }
    }

    [Fact]
    public void AnAbsentPlatformFailsTheOutputService()
    {
        Host.Boot.Start();
        // Babel is plugged but the 3DOF handler is not, so the platform part of the output service
        // fails.
        SMKBabel.Plugged = true;
        var go = new GameObject("OutputService");
        try
        {
            // A child of Project binds the platform and force feedback services as singletons for
            // the output service; everything else resolves from Project.
            var container = new DiContainer(Host.Boot.Project);
            container.Bind<IPlatformService>().To<PlatformService>().AsSingle();
            container.Bind<IForceFeedbackService>().To<ForceFeedbackService>().AsSingle();
            var output = go.AddComponent<OutputService>();
            container.Inject(output);
            string failure = null;
            // Only the group and the reason are kept, joined by a space; the service and the code
            // are ignored.
            output.OnServiceFailed += (service, group, code, reason) => failure = group + " " + reason;
            output.GlobalInitialization();
            EngineLoop.Run(0.2f, Host.Program.FrameStep);
            Assert.Equal("45 Platform Failed", failure);
            Assert.False(output.IsServiceReady);
        }
        finally { SMKBabel.Plugged = false; Object.DestroyImmediate(go); }
    }

    [Theory]
    [InlineData(true, 0.8f)]
    [InlineData(false, 0f)]
    public void ABoardSignalFeedsTheTraineesActionsThroughTheMachinesBabelController(bool plugged, float throttle)
    {
        Host.Boot.Start();
        // When plugged, the 0.8 GAS signal reaches Vehicle_Throttle; when unplugged, the axis
        // stays 0, as the theory's two rows expect.
        SMKBabel.Plugged = plugged;
        var board = new MachinarySimBabelControllerForRewired();
        try
        {
            // Initialize must come before Apply; Dispose runs in finally whether or not the assert
            // passes.
            board.Initialize();
            Host.Cockpit.Apply("Babel:GAS", 0.8f);
            EngineLoop.Frame(Host.Program.FrameStep);
            Assert.Equal(throttle, Host.Boot.Project.Resolve<IInputService>().GetAxis(RewiredActions.Vehicle_Throttle), 3);
        }
        finally { board.Dispose(); SMKBabel.Plugged = false; }
    }

    [Fact]
    public void TheInstructorsPIEventPressesItsActionForAFrame()
    {
        Host.Boot.Start();
        EngineLoop.Run(1.5f, Host.Program.FrameStep);
        var player = ReInput.players.GetPlayer(0);
        // The PI-prefixed event holds the horn button for exactly one frame: it reads true on the
        // first frame and false on the next.
        Host.Cockpit.Apply("PI:Vehicle_Horn", 1f);
        EngineLoop.Frame(Host.Program.FrameStep);
        Assert.True(player.GetButton(RewiredActions.Vehicle_Horn));
        EngineLoop.Frame(Host.Program.FrameStep);
        Assert.False(player.GetButton(RewiredActions.Vehicle_Horn));
    }

    [Fact]
    public void InTheDebugModeTheOnScreenBoardFeedsTheTraineesActions()
    {
        try
        {
            Host.Replay.Play(System.IO.Path.Combine(Application.dataPath, "Debug.xml"));
            EngineLoop.Frame(Host.Program.FrameStep);
            // In the debug replay a bare action name is accepted, and Apply returns true.
            Assert.True(Host.Cockpit.Apply("Vehicle_Throttle", 0.6f));
            EngineLoop.Frame(Host.Program.FrameStep);
            Assert.Equal(0.6f, Host.Boot.Project.Resolve<IInputService>().GetAxis(RewiredActions.Vehicle_Throttle), 3);
        }
        finally { Host.Replay.Stop(); Host.Boot.Quit(); }
    }

    [Fact]
    public void WithVROffACalibrablePieceTurnsItselfOffAndTheHeadIsNotTracked()
    {
        Host.Boot.Start();
        // One frame after boot is stepped before the calibrable object is created and injected.
        EngineLoop.Frame(Host.Program.FrameStep);
        var wheel = new GameObject("SteeringWheel").AddComponent<CalibrableObject>();
        Host.Boot.Context.Container.Inject(wheel);
        var action = new TellaDor.PlayMaker.Actions.HeadTrackingAction { EnableHT = true };
        Host.Boot.Context.Container.Inject(action);
        // With VR off, entering the action clears EnableHT, and the injected wheel has already
        // deactivated itself.
        action.OnEnter();
        Assert.False(wheel.gameObject.activeSelf);
        Assert.False(action.EnableHT.Value);
        // The wheel object is destroyed so it does not stay in the scene for later tests.
        Object.DestroyImmediate(wheel.gameObject);
    }

    [Fact]
    public void AVRStationCalibratesTheWheelOnTheHeadsetAndTracksTheHead()
    {
        // The same dotnet launch as other process runs, with -vrmode OpenVR added, so the VR
        // station is built.
        var run = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet",
            typeof(Host.Program).Assembly.Location + " 5 data/CockpitVR.txt data/CockpitVR.xml -vrmode OpenVR")
            { WorkingDirectory = System.IO.Path.GetDirectoryName(Application.dataPath), RedirectStandardOutput = true });
        string log = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        Assert.Contains("wheel (0.00, 0.90, 0.45); head tracking on", log);
        Assert.Contains("trigger on; wheel (0.10, 0.90, 0.45)", log);
        Assert.Contains("the VR controller's Trigger = 1 (not tracked yet)", log);
    }
}
