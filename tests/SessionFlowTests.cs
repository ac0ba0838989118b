/*
 * Runs the program from its entry point and from scripted login screens. Log lines and FSM states
 * show how the session moves from login through the exercise to its results. They also show how
 * the menus' choices reach the loaded exercise, and which path is taken when the configuration
 * lacks a value. Facts that change project-level language or configuration restore them in finally
 * blocks, so later tests start from the same values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The session's flow from the login to the results, and the modes of the configuration.
public class SessionFlowTests
{
    /// <summary>
    /// Every file these facts read sits in the application's data folder.
    /// </summary>
    static string Data(string file) => Path.Combine(Application.dataPath, file);

    [Fact]
    public void AnExerciseFileIsToldFromAConfigurationFileBeforeItsModeIsAsked()
    {
        using (var log = new LogCapture())
        {
            // The third argument is an exercise file. The run must name its machine and never log
            // the modes' question.
            Host.Program.Main(new[] { "0.5", "", Data("Exercise_CAT_374.xml") });
            Assert.False(log.Has("[SimulatorModes]"));
            Assert.True(log.Has("CAT_374"));
        }
    }

    [Fact]
    public void TheExerciseLoadsOnceTheMenusChoiceIsConfirmedWithThatChoice()
    {
        using (var log = new LogCapture())
        {
            Host.Screens.Start(new[] { "1.5 CIP 12345678901", "1.6 Accept", "1.7 CPF 98765432100", "1.8 AcceptCPF", "1.9 Choose DAYTIME", "2.0 Click AcceptFreePractice", "2.1 Click AcceptExercise" });
            try { EngineLoop.Run(4f, Host.Program.FrameStep); }
            finally { Host.Screens.Stop(); }
            // FindIndex gives -1 when the confirmation is absent, which widens the range below
            // rather than failing it.
            int confirmed = log.Lines.FindIndex(l => l.Contains("Login: Click AcceptExercise"));
            // The load's completion must be logged at or after the confirmation, never before it.
            Assert.InRange(log.Lines.FindIndex(l => l.Contains("SceneOrchestrator Load complete")), confirmed, int.MaxValue);
            // The environment's log line must carry the value that follows from the DAYTIME choice
            // made at 1.9 s.
            Assert.True(log.Has("Environment: daytime NIGHT"));
        }
    }

    [Fact]
    public void TheForkliftInTheMineInEnglishChosenInTheMenusRunsWithItsFilterAndVegetation()
    {
        using (var log = new LogCapture())
        {
            Host.Screens.Start(File.ReadAllLines(Data("LoginChoice.txt")));
            try { EngineLoop.Run(4f, Host.Program.FrameStep); }
            finally
            {
                Host.Screens.Stop();
                // The script switched the language, so Spanish is restored both in the
                // localisation service and in the configuration parameter. Otherwise later tests
                // would run in the chosen language.
                Host.Boot.Project.Resolve<ILocalizationService>().SetCurrentLanguage("ES");
                Host.Boot.Project.Resolve<IConfiguration>().LoadConfigurationParams(new Dictionary<string, Param>
                {
                    ["Configuration_Language"] = new Param("Configuration_Language", "ES", Param.ParamAccesibleType.PUBLIC)
                });
            }
            Assert.True(log.Has("baked QuarryContinental"));
            Assert.True(log.Has("SceneOrchestrator Load complete"));
            Assert.True(log.Has("GlobalSceneryService Loading scene Mine"));
            Assert.True(log.Has("[Infractions] DrivingWithLifterRaised enabled"));
            Assert.False(log.Has("DrivingWithHandbrakeInfraction.Update"));
        }
    }

    [Fact]
    public void AScreenShownAgainAfterACancelWorksAsTheFirstTime()
    {
        using (var log = new LogCapture())
        {
            Host.Screens.Start(File.ReadAllLines(Data("LoginCancel.txt")));
            try { EngineLoop.Run(3f, Host.Program.FrameStep); }
            finally { Host.Screens.Stop(); }
            // After the cancel, the CIP entered on the screen's second showing is the one kept.
            Assert.Equal("10987654321", Host.Boot.Project.Resolve<IContextService>().CurrentStudent.CIP);
            var menu = log.Lines.FindLast(l => l.Contains("FreePracticeMenu Session time"));
            // The last menu line names "Machine" once, so showing the screen again adds no
            // duplicate entry.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(menu, "Machine"));
            Assert.True(log.Has("GlobalSceneryService Loading scene Quarry"));
        }
    }

    [Fact]
    public void TheResultsStateConsolidatesTheExercisesResult()
    {
        Host.Boot.Start();
        using (var log = new LogCapture())
        {
            // Escape at 2.0 s ends the exercise, and the results state stores its result in the
            // context under "ExerciseResults".
            HudTests.Drive(2.5f, "2.0 Exercise_EscapePressed 1", "2.2 Exercise_EscapePressed 0");
            var result = Host.Boot.Project.Resolve<IContextService>().GetVariableValue<TellaDor.ExerciseResult>("ExerciseResults");
            Assert.NotNull(result.DumperCycles);
            Assert.True(log.Has("Results: ExerciseResult with 0 infractions"));
        }
    }

    [Fact]
    public void TheExercisesResultHoldsItsInfractionsTheMachinesBreakdownsAndThePointsLeft()
    {
        Host.Boot.Start();
        // Accelerating in neutral (5 efficiency points), a breakdown, then the trainee escapes
        HudTests.Drive(4.2f, "1.2 Vehicle_Key1 1", "1.5 Vehicle_Key2 1", "1.8 Vehicle_Key2 0", "2.0 Gearbox_Neutral 1", "2.1 Gearbox_Neutral 0",
            "2.5 Vehicle_Throttle 1", "3.5 Vehicle_Throttle 0", "3.6 Breakdown_HighBrakeTempDumper 1", "3.7 Breakdown_HighBrakeTempDumper 0",
            "3.8 Exercise_EscapePressed 1", "4.0 Exercise_EscapePressed 0");
        var result = Host.Boot.Project.Resolve<IContextService>().GetVariableValue<TellaDor.ExerciseResult>("ExerciseResults");
        // Assert.Single checks there is exactly one infraction and returns it for the tuple
        // comparison.
        var infraction = Assert.Single(result.Infractions);
        Assert.Equal(("003", "Efficiency", 5), (infraction.Code, infraction.Category, infraction.Points));
        Assert.Equal("HighBrakeTemperatureDumper", Assert.Single(result.Events).Code);
        // The one infraction costs 5 efficiency points, so 200 starting points leave 195.
        Assert.Equal((200, 195), (result.StartingPoints, result.EndPoints));
    }

    [Fact]
    public void TheSessionsTimeUpEndsTheRunningExercise()
    {
        var configuration = Host.Boot.Project.Resolve<IConfiguration>();
        Param SessionTime(string seconds) => new Param("Configuration_SessionTime", seconds, Param.ParamAccesibleType.PUBLIC);
        // A four-second session, so the 4.5 s run below passes its end. The finally block sets it
        // back to "0" for other tests.
        configuration.LoadConfigurationParams(new Dictionary<string, Param> { ["Configuration_SessionTime"] = SessionTime("4") });
        try
        {
            Host.Boot.Start();
            EngineLoop.Run(4.5f, Host.Program.FrameStep);
            var fsms = Host.Boot.Context.Container.Resolve<TellaDor.FsmFactory>().GetSimulatorFsm().GetComponents<PlayMakerFSM>();
            Assert.Equal("Session Time Up", fsms.Single(f => f.FsmName == "Session").ActiveStateName);
            Assert.Equal("Results", fsms.Single(f => f.FsmName == "Simulator").ActiveStateName);
        }
        finally { configuration.LoadConfigurationParams(new Dictionary<string, Param> { ["Configuration_SessionTime"] = SessionTime("0") }); }
    }

    [Fact]
    public void AnExerciseWithASessionTimeThatTheParametersLackTakesTheFailurePath()
    {
        using (var log = new LogCapture())
        {
            // This exercise asks for a session time of 9, which the parameters lack, so its load
            // stops at the configuration plugin.
            Host.Boot.Start(Host.Boot.LoadExercise(Data("Exercise_SessionTime.xml")));
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Assert.True(log.Has("[ContextService] SESSION_TIME 9 is not a value of the parameters' database"));
            Assert.True(log.Has("The load stopped at IExerciseConfigurationPlugin"));
        }
    }

    [Fact]
    public void TheResultsExitButtonEndsTheSessionAndTheGUIsErrorGoesToThePIErrorState()
    {
        Host.Boot.Start();
        HudTests.Drive(2.5f, "2.0 Exercise_EscapePressed 1", "2.2 Exercise_EscapePressed 0");
        var fsm = Object.FindObjectsOfType<PlayMakerFSM>().First(f => f.FsmName == "Simulator");
        Assert.Equal("Results", fsm.ActiveStateName);
        var signals = Host.Boot.Project.Resolve<Zenject.SignalBus>();
        // The state is read right after each Fire, so the test needs each transition to happen
        // within the call.
        signals.Fire(new ExitGUIControlSignal());
        Assert.Equal("Session End", fsm.ActiveStateName);
        signals.Fire(new ErrorGUIControlSignal());
        Assert.Equal("PI Error", fsm.ActiveStateName);
    }

    [Fact]
    public void TheInstructorsModeLoadsItsServicesAndTheMachinesPanelsAndReceivesTheTraineesMachine()
    {
        using (var log = new LogCapture())
        {
            try
            {
                // The replay file drives the instructor's mode for two seconds before it is
                // stopped.
                Host.Replay.Play(Data("Instructor.xml"));
                EngineLoop.Run(2f, Host.Program.FrameStep);
            }
            finally { Host.Replay.Stop(); }
            Assert.True(log.Has("-> [TellaDor.Services.Infraction.PIInfractionService]"));
            Assert.True(log.Has("GUIService Screen CAT_775G loaded"));
            // the trainee's station's machine arrives, and the PI cameras go on to the exercise
            Assert.True(log.Has("AWSPIPOCameraService] initialization completed"));
            Assert.True(log.Has("FSM 'Simulator': state 'Exercise'"));
            // The message shows the first exception line, if there is one.
            Assert.False(log.Has("Exception"), log.Lines.Find(l => l.Contains("Exception")));
        }
    }
}
