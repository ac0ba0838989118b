/*
 * Runs the login flow through scripted screens into the free-practice menu and the configuration
 * screen, and checks both the widgets shown and what accepting stores: the exercise parameters in
 * the project context, or the configuration values. Configuration changes outlive a test, so the
 * tests that make them load the earlier values back in a finally block. The last test records a
 * short drive, quits, and plays a replay file to check the instructor's telemetry panels.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using Xunit;

// The free-practice menu and the configuration screen in the login's flow.
public class FreePracticeAndConfigurationScreenTests
{
    static PlayMakerFSM Fsm(string name) => GameObject.Find(name + "(Clone)").GetComponent<PlayMakerFSM>();

    [Fact]
    public void TheFreePracticeMenuOffersTheExercisesParametersAndItsAcceptMakesTheChoiceTheSessionsExercise()
    {
        var context = Host.Boot.Project.Resolve<IContextService>();
        context.CurrentStudent = new BaseStudent();
        // "Choose WEATHER_TYPE" at 0.5 s sets the weather to SUNNY, as its button then shows.
        Host.Screens.Start(new[] { "0.1 CIP 12345678901", "0.2 Accept", "0.3 CPF 98765432100", "0.4 AcceptCPF", "0.5 Choose WEATHER_TYPE" });
        try
        {
            EngineLoop.Run(0.6f, Host.Program.FrameStep);
            Assert.Equal("Free Practice", Fsm("LoginFsm").ActiveStateName);
            // Passing true also returns inactive buttons, so the hidden intensity button is still
            // in the dictionary; two buttons with one key would make ToDictionary throw.
            var buttons = Object.FindObjectsOfType<HWID_ExerciseParameterHSelectionButton>(true).ToDictionary(b => b.CurrentParameter.key);
            Assert.Equal("CAT 775G", buttons["VEHICLE_TYPE"].ValueText.text);
            // The weather chosen has no intensity: its button hides, and the intensity is none
            Assert.Equal("SUNNY", buttons["WEATHER_TYPE"].ValueText.text);
            // A weather with no intensity hides the intensity button rather than removing it.
            Assert.False(buttons["WEATHER_INTENSITY"].gameObject.activeSelf);
            // Accepting moves the login machine to Exercise Confirm and writes the choices into
            // the original exercise parameters, with NONE for the hidden intensity and the default
            // Quarry scenario.
            Object.FindObjectOfType<HButtonAcceptExerciseAction>().OnPointerClick(null);
            EngineLoop.Run(0.1f, Host.Program.FrameStep);
            Assert.Equal("Exercise Confirm", Fsm("LoginFsm").ActiveStateName);
            Assert.Equal("SUNNY", context.OriginalExerciseParameteres["WEATHER_TYPE"]);
            Assert.Equal("NONE", context.OriginalExerciseParameteres["WEATHER_INTENSITY"]);
            Assert.Equal("Quarry", context.OriginalExerciseParameteres["SCENARIO"]);
        }
        finally { Host.Screens.Stop(); }
    }

    [Fact]
    public void ATraineeWhoCancelsTheMenuAndLogsInAgainChoosesTheMachineInTheNewMenuAlone()
    {
        Host.Boot.Project.Resolve<IContextService>().CurrentStudent = new BaseStudent();
        // The first trainee chooses a machine and cancels at 0.95 s; the second logs in with new
        // numbers and chooses once, so the expected CAT 374 holds only if the new menu does not
        // keep the first choice.
        Host.Screens.Start(new[] { "0.35 CIP 20202020202", "0.4 Accept", "0.75 CPF 11122233344", "0.8 AcceptCPF", "0.9 Choose VEHICLE_TYPE",
            "0.95 Click CancelFreePractice", "1.1 CIP 30303030303", "1.15 Accept", "1.5 CPF 99988877766", "1.55 AcceptCPF", "1.7 Choose VEHICLE_TYPE" });
        try { EngineLoop.Run(1.8f, Host.Program.FrameStep); }
        finally { Host.Screens.Stop(); }
        // Single also fails if the cancelled menu left its machine button in the scene, inactive
        // ones included.
        var machine = Object.FindObjectsOfType<HWID_ExerciseParameterHSelectionButton>(true).Single(b => b.CurrentParameter.key == "VEHICLE_TYPE");
        Assert.Equal("CAT 374", machine.ValueText.text);
    }

    [Fact]
    public void TheConfigurationScreenChangesTheConfigurationsParametersOnAccept()
    {
        var configuration = Host.Boot.Project.Resolve<IConfiguration>();
        // The choice lands at 0.16 s and the accept at 0.17 s.
        Host.Screens.Start(new[] { "0.15 Event SHOW CONFIGURATION", "0.16 Choose Configuration_Minimap_FreeSpawn", "0.17 Click AcceptConfiguration" });
        try
        {
            // Stopping at 0.165 s falls between the choice and the accept, so the stored value is
            // still False: the choice is held on the screen until accepted.
            EngineLoop.Run(0.165f, Host.Program.FrameStep);
            Assert.Equal("Configuration", Fsm("LoginFsm").ActiveStateName);
            Assert.Equal("False", configuration.GetValue("Configuration_Minimap_FreeSpawn"));
            // Once accepted the value reads True and the login returns to CIP Login.
            EngineLoop.Run(0.1f, Host.Program.FrameStep);
            Assert.Equal("True", configuration.GetValue("Configuration_Minimap_FreeSpawn"));
            Assert.Equal("CIP Login", Fsm("LoginFsm").ActiveStateName);
        }
        finally
        {
            Host.Screens.Stop();
            // Loads the default False back so the change does not carry into later tests.
            configuration.LoadConfigurationParams(new Dictionary<string, Param>
            {
                ["Configuration_Minimap_FreeSpawn"] = new Param("Configuration_Minimap_FreeSpawn", "False", Param.ParamAccesibleType.PUBLIC)
            });
        }
    }

    [Fact]
    public void AConfigurationParameterThatTheProductNamesAndTheDatabaseLacksEndsTheListAtTheAcceptButton()
    {
        var configuration = Host.Boot.Project.Resolve<IConfiguration>();
        Param Listed(string value) => new Param("Product_ConfigurationParams", value, Param.ParamAccesibleType.PUBLIC);
        // The product's list names Configuration_Volume, which the database lacks, where the
        // free-spawn parameter would be.
        configuration.LoadConfigurationParams(new Dictionary<string, Param> { ["Product_ConfigurationParams"] = Listed("Configuration_Language,Configuration_Volume") });
        using (var log = new LogCapture())
        {
            Host.Screens.Start(new[] { "0.15 Event SHOW CONFIGURATION" });
            try { EngineLoop.Run(0.2f, Host.Program.FrameStep); }
            finally
            {
                Host.Screens.Stop();
                // Puts back the list with the free-spawn parameter whether or not the screen
                // threw.
                configuration.LoadConfigurationParams(new Dictionary<string, Param> { ["Product_ConfigurationParams"] = Listed("Configuration_Language,Configuration_Minimap_FreeSpawn") });
            }
            Assert.True(log.Has("Product without label for configuration parameters"));
            // The missing parameter cuts the list short: focus rests on the accept button and only
            // one parameter button, the language one, exists.
            Assert.Equal("AcceptConfiguration", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            Assert.Single(Object.FindObjectsOfType<HWID_ConfigurationParameterHSelectionButton>());
        }
    }

    [Fact]
    public void TheLoginScreensWebButtonOpensTheProductsPage()
    {
        using (var log = new LogCapture())
        {
            // The button clicked at 0.18 s is checked through the OpenURL line it logs.
            Host.Screens.Start(new[] { "0.18 Click OpenURLButton" });
            try { EngineLoop.Run(0.2f, Host.Program.FrameStep); }
            finally { Host.Screens.Stop(); }
            Assert.True(log.Has("OpenURL: http://localhost/"));
        }
    }

    [Fact]
    public void InTheReplayTheInstructorsTelemetryPanelsShowTheRecordedMachinesPanelsFedByTheReplayedTelemetry()
    {
        Host.Boot.Start();
        // A short drive with the key turned runs first, and the boot is quit before the replay
        // plays.
        HudTests.Drive(3f, "1.2 Vehicle_Key1 1", "1.5 Vehicle_Key2 1", "1.7 Vehicle_Key2 0");
        Host.Boot.Quit();
        try
        {
            // The replay file sits under the application's data path; 2.5 s of frames let the
            // panels fill.
            Host.Replay.Play(System.IO.Path.Combine(Application.dataPath, "Replay.xml"));
            EngineLoop.Run(2.5f, Host.Program.FrameStep);
            var dashboard = GameObject.Find("TelemetryDashboard");
            var rpm = dashboard.GetComponentInChildren<HDES_PI_RPMSlider>();
            Assert.NotNull(rpm);
            // The replayed RPM must be above 0 and equal to the slider's value, which ties the
            // slider to the replayed telemetry rather than a live engine.
            Host.Boot.Context.Container.Resolve<TellaDor.Services.Telemetry.ITelemetryService>().TryGetValue(TellaDor.Services.Telemetry.TelemetryId.RPM, out float replayed);
            Assert.True(replayed > 0f);
            Assert.Equal(replayed, rpm.rpmSlider.value);
            // The telemetry panel takes its placeholder's place
            var telemetry = GameObject.Find("Telemetry").GetComponent<HDES_PI_Telemetry>().CanvasGroup.transform;
            // A single child under the canvas group means the pedals panel replaced its
            // placeholder rather than sitting beside it.
            Assert.Equal(1, telemetry.childCount);
            Assert.NotNull(telemetry.GetComponentInChildren<HDES_PI_Minesim_Pedals>());
        }
        finally { Host.Replay.Stop(); }
    }
}
