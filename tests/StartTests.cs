/*
 * Starts the boot and checks the orchestrator's readiness, the simulator FSM state and the loaded
 * scenery. A full start reaches Exercise, and an exercise map holding only an id stops at the
 * configuration plugin. An exercise configuration set on the context names the scenery to load;
 * with an empty scenery, the plugin chain goes on.
 */
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start chain from the boot scene to the exercise.
public class StartTests
{
    /// <summary>
    /// Finds the spawned simulator FSM by its clone name.
    /// </summary>
    static PlayMakerFSM SimulatorFsm() => GameObject.Find("SimulatorFsm(Clone)").GetComponent<PlayMakerFSM>();

    [Fact]
    public void TheSimulatorFsmRunsTheExerciseOnceEveryServiceIsReady()
    {
        Host.Boot.Start();
        EngineLoop.Run(2.5f, Host.Program.FrameStep);
        Assert.True(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Equal("Exercise", SimulatorFsm().ActiveStateName);
        // After 2.5 s of frames the exercise clock reads between 0.5 and 1.5 s, so it has been
        // counting for less time than the boot has run.
        Assert.InRange(Host.Boot.Project.Resolve<ExerciseTimeManager>().GetCurrentTime(), 0.5f, 1.5f);
    }

    [Fact]
    public void AnExerciseWithNoScenarioStopsTheLoadThroughTheFailurePath()
    {
        using (var log = new LogCapture())
        {
            // The map carries an id but no scenario.
            Host.Boot.Start(new Dictionary<string, string> { ["EXERCISE_ID"] = "1" });
            EngineLoop.Run(2f, Host.Program.FrameStep);
            Assert.True(log.Has("The load stopped at IExerciseConfigurationPlugin"));
            Assert.False(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
            // The FSM never leaves Load Exercise once the load fails.
            Assert.Equal("Load Exercise", SimulatorFsm().ActiveStateName);
        }
    }

    [Fact]
    public void TheExerciseChosenInTheMenusNamesTheSceneryToLoad()
    {
        var context = Host.Boot.Project.Resolve<IContextService>();
        // Set on the project-level context before the boot with an empty exercise map, so the
        // scenery comes from this configuration. The finally block clears it so later starts do
        // not pick it up.
        context.CurrentExerciseConfiguration = new ExerciseConfiguration(new ExerciseTemplate("7", "Loading trucks", "") { Scenery = "Quarry" });
        try
        {
            using (var log = new LogCapture())
            {
                Host.Boot.Start(new Dictionary<string, string>());
                // Registered after Start but before any frame runs, so the scene exists by the
                // time the load asks for it.
                SceneManager.RegisterScene("Quarry", () => new GameObject("Quarry Terrain"));
                EngineLoop.Run(2f, Host.Program.FrameStep);
                Assert.True(log.Has("Exercise: Loading trucks"));
                Assert.True(SceneManager.GetSceneByName("Quarry").isLoaded);
            }
        }
        finally { context.CurrentExerciseConfiguration = null; }
    }

    [Fact]
    public void AnExerciseWhoseSceneryHasNoScenesGoesOnToTheNextPlugin()
    {
        var context = Host.Boot.Project.Resolve<IContextService>();
        // An empty scenery string gives the scenery step no scene to load.
        context.CurrentExerciseConfiguration = new ExerciseConfiguration(new ExerciseTemplate("7", "Loading trucks", "") { Scenery = "" });
        try
        {
            using (var log = new LogCapture())
            {
                Host.Boot.Start(new Dictionary<string, string>());
                EngineLoop.Run(2f, Host.Program.FrameStep);
                // Logging this later plugin shows the chain went past the scenery step.
                Assert.True(log.Has("SceneOrchestrator Plugin ILocalizedAssetsByVehiclePlugin"));
            }
        }
        finally { context.CurrentExerciseConfiguration = null; }
    }
}
