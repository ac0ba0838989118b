/*
 * Tests for MojoSharp exercise scripts and the training manager that runs them. They compile
 * scripts and run them on a virtual machine directly, and they start the Training manager mode
 * from an exercise file. Then they step frames until the scripts' effects show in the scene or in
 * the captured log. RunUntil and the local Drive poll a condition while stepping frames, with a
 * time limit. Every mode start is paired with a Stop in a finally block, so the next test begins
 * with the mode stopped.
 */
using System.Linq;
using MojoSharp.Compilator;
using MojoSharp.Context;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using Sprache;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Xunit;

// MojoSharp exercise scripts, the training manager's steps and its mode.
public class TrainingManagerTests
{
    /// <summary>
    /// Builds a named GameObject with a SmartAsset whose ParentObject is that same object, and adds
    /// it to the context so scripts can name it.
    /// </summary>
    static SmartObject Smart(Context context, string name)
    {
        var go = new GameObject(name);
        var smart = go.AddComponent<SmartAsset>();
        smart.ParentObject = go;
        context.Add(smart);
        return smart;
    }

    [Fact]
    public void TheVirtualMachineCallsTheLibraryMethodsOfAScriptInOrder()
    {
        // The boot is started and run half a second first, so the container handed to the machines
        // holds the program's services.
        Host.Boot.Start();
        EngineLoop.Run(0.5f, Host.Program.FrameStep);
        var context = new Context();
        var mainThread = new GameObject("MojoSharp").AddComponent<MainThreadHelper>();
        SmartObject cone = Smart(context, "Cone"), gate = Smart(context, "Gate");
        // Only the gate gets a machine of its own; the cone has none.
        gate.SetMachine(new VirtualMachine(context, mainThread, Host.Boot.Context.Container));
        var vm = new VirtualMachine(context, mainThread, Host.Boot.Context.Container);

        ByteCode code = new Compiler().Compile("Asset.Enable(\"Cone\", false);\n Babel.SetValue(\"SET_QUIZTIME\", -2.5);\nAsset.Kill( \"Gate\" );");
        // The three statements compile to 8 instructions; any change in how they compile changes
        // this count.
        Assert.Equal(8, code.Instructions.Count);
        vm.Run(code);
        // One frame is stepped between running the code and checking its effects on the two
        // objects.
        EngineLoop.Frame(Host.Program.FrameStep);

        Assert.False(cone.gameObject.activeSelf);
        Assert.False(gate.gameObject.activeSelf);
        // Dropping the comma between arguments makes the Sprache-based compiler throw
        // ParseException.
        Assert.Throws<ParseException>(() => new Compiler().Compile("Asset.Enable(\"Cone\" false);"));
    }

    // Runs frames, giving the scripts' threads time, until the condition holds (or 5 s of real time pass).
    static void RunUntil(System.Func<bool> done)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // Stops on the condition or after 5000 ms; a timeout returns without failing, so the
        // assertions that follow report what went wrong.
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            EngineLoop.Frame(Host.Program.FrameStep);
            System.Threading.Thread.Sleep(2);
        }
    }

    [Fact]
    public void TheTrainingManagerModeRunsItsPluginsAndTheExerciseScriptsWhenTheMachineIsInTheirZone()
    {
        using (var log = new LogCapture())
        {
            try
            {
                Host.TrainingManagerRun.Start(System.IO.Path.Combine(Application.dataPath, "TrainingManager.xml"));
                // A script of the scene before may still log: wait for this scene's zone to have the machine inside
                RunUntil(() => Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady &&
                    Host.Boot.Context.Container.Resolve<TrainingManagerSceneService>().MojoManager?.Context.GetSmartObject("WarningZone") is SmartTrigger zone && zone.Inside);
                RunUntil(() => log.Has("Playing audio warning"));
                // The log names the ITMLoaderPlugin as the sixth of seven plugins.
                Assert.True(log.Has("Plugin ITMLoaderPlugin (6/7)"));
                Assert.True(Host.Boot.Context.Container.Resolve<IOrchestrator>().OrchestratorReady);
                // The training manager's scene has its own camera service
                Assert.IsType<TrainingManagerEditorCameraService>(Host.Boot.Context.Container.Resolve<IAWSCameraService>());
                var tm = Host.Boot.Context.Container.Resolve<TrainingManagerSceneService>();
                // Five scene objects are registered in the scripts' context.
                Assert.Equal(5, tm.MojoManager.Context.getSceneObjects.Count);
                Assert.True(((SmartTrigger)tm.MojoManager.Context.GetSmartObject("WarningZone")).Inside);
                Assert.True(log.Has("Playing audio warning"));
                // Unity's bool conversion of a GameObject is false when Find returns nothing, so
                // this waits until Cone is gone.
                RunUntil(() => !GameObject.Find("Cone"));
                Assert.Null(GameObject.Find("Cone"));
            }
            finally { Host.TrainingManagerRun.Stop(); }
        }
    }

    // Exercise 2 in the Simulation mode: the truck drives through the 12 x 18 m gate 25 m ahead; its OnEnter script
    // runs as the whole truck is inside, its OnExit as it leaves (after the line whose breakdown has no such id)
    [Fact]
    public void AGatesOnEnterAndOnExitScriptsRunAsTheTruckDrivesInAndOutOfIt()
    {
        using (var log = new LogCapture())
        {
            try
            {
                string folder = System.IO.Path.Combine(Application.dataPath, "TrainingManager");
                Host.TrainingManagerRun.Start(System.IO.Path.Combine(folder, "Triggers.xml"));
                float start = Time.time;
                // Keeps non-empty lines that do not start with '#' and splits each at its first
                // space into a time and a command. It then shifts the time by the mode's start
                // time in invariant culture, so "1.5 Vehicle_Throttle 1" with start 12 becomes
                // "13.5 Vehicle_Throttle 1".
                var input = new Host.InputFile(System.IO.File.ReadAllLines(System.IO.Path.Combine(folder, "Triggers.txt"))
                    .Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(' ', 2))
                    .Select(p => (float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture) + start).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p[1]));
                // Applies due input and steps frames until done holds or 10 s of game time pass,
                // sleeping 1 ms each turn.
                void Drive(System.Func<bool> done)
                {
                    for (float end = Time.time + 10f; !done() && Time.time < end; System.Threading.Thread.Sleep(1))
                    {
                        input.Apply();
                        EngineLoop.Frame(Host.Program.FrameStep);
                    }
                }
                Drive(() => log.Has("Playing audio gate"));
                var gate = (SmartTrigger)Host.Boot.Context.Container.Resolve<TrainingManagerSceneService>().MojoManager.Context.GetSmartObject("Gate");
                Assert.True(gate.Inside);
                // While the truck is inside the gate, the OnExit sound has not played yet.
                Assert.False(log.Has("Playing audio out"));
                Drive(() => log.Has("Playing audio out"));
                Assert.False(gate.Inside);
                // The breakdown line naming LightFailure is logged as not converting to the Id
                // enum.
                Assert.True(log.Has("Can't convert 'LightFailure' into Id enum."));
            }
            finally { Host.TrainingManagerRun.Stop(); }
        }
    }

    [Fact]
    public void TheAssetStepPlacesTheExerciseAssetsAndReportsAScriptWithASyntaxError()
    {
        try
        {
            Host.TrainingManagerRun.Start(System.IO.Path.Combine(Application.dataPath, "TrainingManager.xml"));
            EngineLoop.Run(0.5f, Host.Program.FrameStep);
            var tm = Host.Boot.Context.Container.Resolve<ITrainingManagerSceneService>();
            // Emptying ParsingErrors first means the Contains below can only match errors from
            // this step's run.
            tm.ParsingErrors = "";
            var template = new TellaDor.ExerciseTemplate("1", "Step", "");
            template.TrainingManagerExercise.Assets.Add(new TrainingManager.TMAsset
            {
                Name = "Gate", Prefab = "InformationPanel_PF_TM", Position = new Vector3(5, 0, 7), Enabled = false,
                Scripts = { new TrainingManager.TMScript { MethodName = "Start", FileName = "Broken.txt" },
                            new TrainingManager.TMScript { MethodName = "OnEnter", FileName = "WarningZone.txt" } }
            });
            // Of all the registered steps, exactly one must be an AssetTMStep; it is run by hand
            // on a template holding only the Gate asset.
            Host.Boot.Context.Container.ResolveAll<BaseTrainingManagerStep>().OfType<AssetTMStep>().Single().InitializeInScene(new TellaDor.ExerciseConfiguration(template));
            // the assets come over the network the next frame
            EngineLoop.Frame(Host.Program.FrameStep);

            var gate = ((TrainingManagerSceneService)tm).MojoManager.Context.GetSmartObject("Gate");
            Assert.Equal(new Vector3(5, 0, 7), gate.transform.position);
            Assert.False(gate.gameObject.activeSelf);
            Assert.True(gate.HasMethod("OnEnter"));
            // Start is missing because its file did not parse, while OnEnter from the other file
            // loaded.
            Assert.False(gate.HasMethod("Start"));
            Assert.Contains("parsing error in script Start of asset Gate", tm.ParsingErrors);
        }
        finally { Host.TrainingManagerRun.Stop(); }
    }
}
