using System.Globalization;
using System.IO;
using System.Linq;
using TellaDor;
using CodeStage.AdvancedFPSCounter;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;

// The developers' tools on the running exercise, as the host joins them (host/DebugTools.cs).
public class DebugTests
{
    /// <summary>
    /// Turns the key on, pulses Key2 to start the engine, pulses neutral and then drive, and holds
    /// the throttle at 1 from 2.8 s.
    /// </summary>
    static readonly string[] Drive =
    {
        "1.5 Vehicle_Key1 1", "1.8 Vehicle_Key2 1", "2.1 Vehicle_Key2 0", "2.3 Gearbox_Neutral 1", "2.4 Gearbox_Neutral 0",
        "2.5 Gearbox_Drive 1", "2.6 Gearbox_Drive 0", "2.8 Vehicle_Throttle 1"
    };

    static readonly string[] ShowDebugInfo = { "0 LeftControl 1", "0 LeftShift 1", "0 I 1", "0.1 LeftControl 0", "0.1 LeftShift 0", "0.1 I 0" };

    // Runs the lines (times from now) for the given seconds, as the host feeds an input file
    static void Run(float seconds, params string[] lines)
    {
        // Each line must have at least three space-separated parts; a shorter line throws. Each
        // time is shifted by Time.time, so "0.1 I 0" at Time.time 4.2 becomes "4.3 I 0". Invariant
        // culture keeps the decimal point in both the parse and the output.
        var input = new Host.InputFile(lines.Select(l => l.Split(' ')).Select(p =>
            (float.Parse(p[0], CultureInfo.InvariantCulture) + Time.time).ToString(CultureInfo.InvariantCulture) + " " + p[1] + " " + p[2]));
        float end = Time.time + seconds;
        // With seconds 0 no frame runs; Run(2f) with no lines only advances time.
        while (Time.time < end)
        {
            input.Apply();
            EngineLoop.Frame(Host.Program.FrameStep);
        }
    }

    static T Machine<T>() where T : class => Host.Boot.Context.Container.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<T>();

    /// <summary>
    /// Find returns null until the panel is instantiated, which the first test asserts before the
    /// chord.
    /// </summary>
    static Transform DebugInfo() => ((Component)Machine<DriveTrainController>()).transform.Find("DebugInfo(Clone)");

    /// <summary>
    /// Inactive labels are included; First throws if no label has that name.
    /// </summary>
    static string Text(string name) => DebugInfo().GetComponentsInChildren<Text>(true).First(t => t.name == name).text;

    [Fact]
    public void CtrlShiftIShowsTheMachinesGearsInfoAndHidesItAgain()
    {
        Host.Boot.Start(Host.Boot.LoadExercise(Path.Combine(Application.dataPath, "Exercise_CAT_982XE.xml")));
        Run(3f, Drive);
        Assert.Null(DebugInfo());
        Run(0.5f, ShowDebugInfo);
        var gearbox = Machine<XEGearBox>();
        Assert.True(DebugInfo().gameObject.activeSelf);
        // Expected texts are built from the gearbox's live values, with the current gear formatted
        // to one decimal.
        Assert.Equal("Lever: " + gearbox.leverGear, Text("textLever"));
        Assert.Equal("CurrentGear: " + gearbox.XEGear.ToString("F1"), Text("textCurrentGear"));
        Run(0.5f, ShowDebugInfo);
        Assert.False(DebugInfo().gameObject.activeSelf);
    }

    [Fact]
    public void TheMockDrivingPanelShowsTheDrivenMachinesSpeedRpmAndWeight()
    {
        Host.Boot.Start();
        Run(5f, Drive);
        Run(1f, ShowDebugInfo);
        var driveTrain = Machine<DriveTrainController>();
        Assert.True(DebugInfo().Find("CanvasDebug").gameObject.activeSelf);
        // Takes the second space-separated word of the speed label as the shown number.
        float shown = float.Parse(Text("speed").Split(' ')[1], CultureInfo.InvariantCulture);
        Assert.True(shown > 1f);
        // Allows 0.2 of difference, since the speed keeps changing while the throttle is held.
        Assert.Equal(driveTrain.GetCurrentSpeed(), shown, 0.2f);
        Assert.Equal("RPM: " + driveTrain.Rpm().ToString("F0"), Text("rpm"));
        Assert.Equal("Weight: " + driveTrain.GetMass().ToString("F0"), Text("weight"));
    }

    [Fact]
    public void TheProfilingWindowActionTurnsTheFpsCounterOnAndOff()
    {
        Host.Boot.Start();
        Run(2f);
        var counter = Object.FindObjectOfType<AFPSCounter>();
        Assert.Equal(OperationMode.Disabled, counter.OperationMode);
        Run(1.5f, "0 Debug_ProfilingWindow 1", "0.1 Debug_ProfilingWindow 0");
        Assert.Equal(OperationMode.Normal, counter.OperationMode);
        // The counter, once turned on, reports 60 as its last frame rate.
        Assert.Equal(60, counter.LastFps);
        Run(0.5f, "0 Debug_ProfilingWindow 1", "0.1 Debug_ProfilingWindow 0");
        Assert.Equal(OperationMode.Disabled, counter.OperationMode);
    }

    [Fact]
    public void TheTestCameraSceneBindsItsCameraSystemAndItsClientMakesADrivingCamera()
    {
        Host.Boot.Start();
        Run(3f);
        var cameras = Host.Boot.Context.Container.Resolve<IAWSCameraService>();
        var first = cameras.MainCamera;
        // A camera test scene: its test installer binds the camera system with the driving cameras' settings, and its
        // context the exercise's configuration, beside the boot scene's camera service
        var scene = new Zenject.DiContainer(Host.Boot.Context.Container);
        var installer = new GameObject("TestAWSCameraInstaller").AddComponent<TestAWSCameraInstaller>();
        installer.CameraSettings = Host.Boot.Context.Container.Resolve<LogicCameraSetting[]>();
        installer.logicCameraTemplate = new GameObject("LogicCamera");
        installer.smoothFollowCameraBehaviourData = ScriptableObject.CreateInstance<SmoothFollowCameraBehaviourData>();
        installer.orbitBehaviourData = ScriptableObject.CreateInstance<OrbitBehaviourData>();
        installer.freeBehaviourData = ScriptableObject.CreateInstance<FreeBehaviourData>();
        installer.TestChangeLayers = new LogicCameraLayer[0];
        scene.Inject(installer);
        installer.InstallBindings();
        Assert.NotSame(Host.Boot.Context.Container.Resolve<IAWSCameraSystem>(), scene.Resolve<IAWSCameraSystem>());
        // The exercise configuration must be bound in the child before the client is injected, so
        // the client can use it.
        scene.BindInstance<IExerciseConfiguration>(Host.Boot.Context.Container.Resolve<TellaDor.Services.Orchestrator.Plugins.IExerciseConfigurationPlugin>().ExerciseConfiguration);
        scene.Inject(new GameObject("TestFacadeClient").AddComponent<TestFacadeClient>());
        // The client's camera replaces the boot camera service's main camera, and the new camera
        // sits under DriverSeat.
        Assert.NotSame(first, cameras.MainCamera);
        Assert.Equal("DriverSeat", cameras.MainCamera.transform.parent.name);
    }
}
