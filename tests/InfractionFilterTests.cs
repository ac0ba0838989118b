/*
 * Boots single machines or their exercise files, drives them with timed inputs and reads the
 * captured log. The checks cover which infraction detectors are enabled, which infractions are
 * raised and whether any infraction code logged an exception. The last test builds the infraction
 * installer in a child container under a fake mode provider and checks which IInfractionService it
 * binds for each mode.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;
using static MachineTests;

// Each machine's filter (free practice) enables its own
// detectors only, which read what the machine has and raise the rule that its drive breaks.
public class InfractionFilterTests
{
    /// <summary>
    /// Any log line starting with Exception whose text names the Services.Infraction namespace
    /// counts as a failure, so the detectors' own errors are caught even when the expected
    /// infraction is logged.
    /// </summary>
    static bool Threw(LogCapture log) => log.Lines.Exists(l => l.StartsWith("Exception") && l.Contains("Services.Infraction."));

    [Fact]
    public void TheExcavatorsExerciseScoresItsArmDetectorWhichRaisesDrivingWithTheBoomUp()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Excavator)))
        {
            // The list is not in time order: the boom rises from 0.5 to 2 seconds while both
            // tracks run from 0.5 on, so the machine drives with the boom up.
            cockpit.Drive(9.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Machinery_Boom 1",
                "2 Machinery_Boom 0", "0.5 Machinery_LeftTrack 1", "0.5 Machinery_RightTrack 1");
            // The excavator's filter does not enable the handbrake detector.
            Assert.False(log.Has("[Infractions] DrivingWithHandbrake enabled"));
            Assert.True(log.Has("Infraction DrivingWithArmOrBoomDeployedAGX (8, Security)"));
            Assert.False(Threw(log));
        }
    }

    [Fact]
    public void TheSkidSteersBoomRaisedWhileDrivingIsTheShovelRaisedInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.SkidSteer)))
        {
            cockpit.Drive(8.5f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Vehicle_Throttle 1",
                "0.6 Machinery_LeftTrack 1", "0.6 Machinery_RightTrack 1", "0.6 Machinery_Boom 1", "2 Machinery_Boom 0");
            Assert.True(log.Has("Infraction DrivingWithShovelRaisedAGX (9, Security)"));
            Assert.False(Threw(log));
        }
    }

    [Fact]
    public void TheDozerPastItsDatabaseSpeedLimitIsTheSpeedLimitInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Dozer)))
        {
            // After a drive pulse, two shift-up pulses and the hand accelerator push the dozer
            // past its speed limit, the only detector enabled.
            cockpit.Drive(6f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "0.7 Gearbox_GearShiftUp 1", "0.8 Gearbox_GearShiftUp 0", "0.9 Gearbox_GearShiftUp 1",
                "1 Gearbox_GearShiftUp 0", "1.1 Machinery_HandAccelerator 1");
            Assert.True(log.Has("[Infractions] SettedSpeedLimit enabled (1 kinds)"));
            Assert.True(log.Has("Infraction SettedSpeedLimit (5, Security)"));
            Assert.False(Threw(log));
        }
    }

    [Fact]
    public void TheBackhoeLoaderScoresItsCollisionsBesideItsRotaryBeacon()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_JCB_3CX.xml"))))
        {
            // One second with no input is enough for the detectors to log that they are enabled.
            cockpit.Drive(1f);
            Assert.True(log.Has("[Infractions] Collision enabled"));
            Assert.True(log.Has("[Infractions] RotaryLights enabled"));
        }
    }

    [Fact]
    public void ATruckDrivenWithoutItsDippedHeadlightsIsTheNoLightsInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(Host.Boot.LoadExercise(System.IO.Path.Combine(Application.dataPath, "Exercise_Truck_Scania_R440.xml"))))
        {
            cockpit.Drive(5f, "0.2 Vehicle_Key1 1", "0.5 Vehicle_Key2 1", "0.8 Vehicle_Key2 0", "1 Gearbox_Neutral 1",
                "1.1 Gearbox_Neutral 0", "1.2 Gearbox_Drive 1", "1.3 Gearbox_Drive 0", "1.5 Vehicle_Throttle 1");
            // Two detector kinds are enabled for the truck, and the forklift's fork detector is
            // not among them.
            Assert.True(log.Has("[Infractions] NoLightsWhileDriving enabled (2 kinds)"));
            Assert.False(log.Has("DirectionChangeWithElevatedForks enabled"));
            Assert.True(log.Has("Infraction NoLightsWhileDriving (11, Security)"));
            Assert.False(Threw(log));
        }
    }

    [Fact]
    public void TheForkliftDrivenFastWithItsForksRaisedIsTheLifterRaisedInfraction()
    {
        using (var log = new LogCapture())
        using (var cockpit = new Cockpit(ExerciseWith(Host.Vehicles.Forklift)))
        {
            // The forks are lifted from 1 to 2 seconds, then the throttle is held with them up.
            cockpit.Drive(6f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.9 Vehicle_Key2 0", "1 LogSim_Lift 1",
                "2 LogSim_Lift 0", "2 Vehicle_Throttle 1");
            Assert.True(log.Has("Infraction DrivingWithLifterRaised (10, Security)"));
            Assert.False(Threw(log));
        }
    }

    [Fact]
    public void TheArmDetectorThatAnExerciseScoresOnAMachineWithoutAnArmStaysIdle()
    {
        // The context is resolved from the project, and its exercise list is set after Start,
        // replacing the machine's filter with the single entry that enables the arm detector.
        var context = Host.Boot.Project.Resolve<IContextService>();
        using (var log = new LogCapture())
        {
            Host.Boot.Start(ExerciseWith(Host.Vehicles.Dozer));
            context.ExerciseInfractions = new[] { new InfractionData { ID = "008", Points = "10" } };
            // The dozer drives with its blade up: it has no excavator's arm, which the detector looks for at its start
            HudTests.Drive(6f, "0.1 Vehicle_Key1 1", "0.2 Vehicle_Key2 1", "0.4 Vehicle_Key2 0", "0.5 Gearbox_Drive 1",
                "0.6 Gearbox_Drive 0", "0.7 Machinery_HandAccelerator 1", "0.7 Machinery_BladeLift 1", "5.5 Machinery_HandAccelerator 0", "5.5 Machinery_BladeLift 0");
            Assert.True(log.Has("[Infractions] DrivingWithArmOrBoomDeployedAGX enabled (1 kinds)"));
            // The detector is enabled yet raises nothing and throws nothing on the dozer.
            Assert.False(log.Has("Infraction DrivingWithArmOrBoomDeployedAGX"));
            Assert.False(Threw(log));
        }
    }

    /// <summary>
    /// This is a fixed mode provider: both Mode and InstallationMode take the constructor's value,
    /// and each Is method compares Mode alone.
    /// </summary>
    sealed class Modes : ISimulatorModes
    {
        public Modes(Mode mode) { Mode = InstallationMode = mode; }
        public Mode Mode { get; }
        public Mode InstallationMode { get; }
        public bool IsSimulationMode() => Mode == Mode.Simulation;
        public bool IsInstructorMode() => Mode == Mode.Instructor;
        public bool IsReplayMode() => Mode == Mode.Replay;
        public bool IsTrainingManagerMode() => Mode == Mode.TrainingManager;
        public bool IsTestSceneMode() => Mode == Mode.TestScene;
    }

    /// <summary>
    /// Each row pairs a mode with the exact service type the installer must bind for it.
    /// </summary>
    [Theory]
    [InlineData(Mode.Simulation, typeof(InfractionService))]
    [InlineData(Mode.Instructor, typeof(PIInfractionService))]
    [InlineData(Mode.Replay, typeof(ReplayInfractionService))]
    [InlineData(Mode.TrainingManager, typeof(DummyInfractionService))]
    public void TheInstallerBindsTheInfractionServiceOfTheMode(Mode mode, System.Type service)
    {
        Host.Boot.Start();
        // A child container inherits the booted bindings, while the fake modes and the installer's
        // bindings go into it alone.
        var container = new Zenject.DiContainer(Host.Boot.Context.Container);
        container.BindInstance<ISimulatorModes>(new Modes(mode));
        var go = new GameObject("InfractionInstaller");
        var installer = go.AddComponent<InfractionInstaller>();
        installer.infractions = Resources.Load<GameObject>(Host.Infractions.Prefab);
        // Injecting before InstallBindings gives the installer the fake modes; the prefab is
        // loaded first as the installer's infractions object.
        container.Inject(installer);
        installer.InstallBindings();
        Assert.IsType(service, container.Resolve<IInfractionService>());
        Object.Destroy(go);
    }
}
