/*
 * Builds a hidden set of template objects once per process and registers each under a name so
 * later loads can find it. The templates are state machines, cameras, vehicles, HUD and services,
 * all kept under an inactive root that survives scene loads. Every call then starts a new vehicle
 * simulation and registers each selectable scenario as a scene. The state-machine builders
 * assemble PlayMaker FSMs in code. The simulator FSM goes from Session to Load Exercise to
 * Exercise, while a second FSM named "Session" on the same object runs the session clock and sends
 * the exercise end when that time is up. Prefab is the shared helper that parents each new object
 * under the root, so it needs the root to exist first.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.ProductService;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Assets
    {
        /// <summary>
        /// Event that StartExerciseAction raises; the Load Exercise state moves to Exercise on it.
        /// </summary>
        public const string ExerciseStarted = "EXERCISE STARTED";
        /// <summary>
        /// Null until the first Register; its null test makes the template block run only once per
        /// process.
        /// </summary>
        static GameObject prefabs;

        public static void Register(Dictionary<string, string> exercise)
        {
            // Later calls skip every registration below and only refresh the simulation and the
            // scenario scenes.
            if (prefabs == null)
            {
                // Prefabs live under an inactive root that survives scene loads, as assets outside any scene.
                prefabs = new GameObject("Prefabs");
                // Deactivated before any child is added, so the children's components stay dormant
                // while they serve as templates.
                prefabs.SetActive(false);
                Object.DontDestroyOnLoad(prefabs);
                Resources.Register("SimulatorFsm", SimulatorFsm());
                Resources.Register("LoginFsm", LoginFsm());
                // Prefab is passed as a factory, so the objects these registrations create land
                // under the same inactive root.
                Cameras.Register(Prefab);
                Vehicles.Register(Prefab);
                MachineTools.Register();
                Cameras.TransparentCab(Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics"));
                Hud.Register(Prefab);
                Locutions.Register();
                RearCamera.Register();
                Screens.Register(Prefab);
                Scenery.Register(Prefab);
                Infractions.Register(Prefab);
                Cycles.Register();
                ToolCargo.Register();
                DeformableSurface.Register(Prefab);
                AudioManagers.Register();
                GenericParts.Register(Prefab);
                Replay.Register(Prefab);
                Kinds.Register();
                ReplayNet.Register();
                // ProductService reads Cameras.Instructor[0] and [1] through LogicCameras, so it
                // stays after the cameras' registration.
                Resources.Register("ProductService", ProductService());
                RegisterTelemetry();
            }
            // Runs on every call, outside the one-time block.
            Vehicles.NewSimulation();
            // The exercise's scenario, and every scenario that the menus offer
            var scenarios = Boot.Project.Resolve<TellaDor.Configuration.IConfiguration>().OriginalSimParametersDB.GetParamByID("SCENARIO").Values.Select(v => v.Value).ToList();
            // A chosen scenario that is already in the list is added again, so RegisterScene sees
            // its name twice.
            if (exercise.TryGetValue("SCENARIO", out var chosen)) scenarios.Add(chosen);
            // The foreach variable is fresh on each pass, so each lambda loads the terrain of its
            // own scenario, not the last one.
            foreach (var scenario in scenarios)
                SceneManager.RegisterScene(scenario, () => { Scenery.Terrain(scenario); ReplayNet.Scenery(); });
        }

        /// <summary>
        /// Event names used only between these two FSMs. The simulator's Session state sends
        /// StartSession to the "Session" FSM, which the global transition there catches.
        /// </summary>
        const string StartSession = "START SESSION";
        const string SessionTimeUp = "SESSION TIME UP";
        /// <summary>
        /// These three names are both child object names under the root and the keys they are
        /// registered by; Boot loads the templates with the same constants.
        /// </summary>
        public const string DataBusService = "DataBusService";
        public const string TelemetryService = "TelemetryService";
        public const string PITelemetryService = "PITelemetryService";

        // The scene's data bus and telemetry services, and the telemetry values sent to the Babel board: speed and rpm.
        static void RegisterTelemetry()
        {
            Prefab(DataBusService).AddComponent<LiveDataBusService>();
            Prefab(TelemetryService).AddComponent<TellaDor.Services.Telemetry.TelemetryService>();
            Prefab(PITelemetryService).AddComponent<PITelemetryService>();
            // Find by name works because Prefab created each object under the root with exactly
            // that name.
            foreach (var name in new[] { DataBusService, TelemetryService, PITelemetryService })
                Resources.Register(name, prefabs.transform.Find(name).gameObject);
            var babel = ScriptableObject.CreateInstance<TelemetryToBabel>();
            babel.idsToSend = new List<int> { TelemetryId.Velocity.Id, TelemetryId.MotorRotation.Id };
            Resources.Register(VehicleDatabase.UserVehicleHelper.TelemetryFolder + nameof(TelemetryToBabel), babel);
        }

        /// <summary>
        /// Needs prefabs to be set. With worldPositionStays false the new object keeps its identity
        /// local transform under the root.
        /// </summary>
        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(prefabs.transform, false);
            return go;
        }

        // The product's settings for its screens, as the product asset gives them: one screen, by default.
        static GameObject ProductService()
        {
            // Screen number one, used as the default, as the setting's value and as the key of its
            // settings list.
            var one = (ProductParams.TScreenNumber)1;
            var modifier = new ProductsDataModifier { Product = ProductParams.TProduct.DEFAULT, DefaultScreenNumber = one };
            var screenNumber = ScriptableObject.CreateInstance<ScreenNumberSetting>();
            screenNumber.ScreenNumber = one;
            // Assigning through the indexer replaces any list already held for that screen number.
            modifier.ScreenData.settingsByScreenNumber[one] = new List<ScriptableObject>
            {
                screenNumber,
                LogicCameras(),
                ScriptableObject.CreateInstance<SpecialScreenConfigurableSetting>()
            };
            var setting = ScriptableObject.CreateInstance<ProductDataSetting>();
            setting.DataModifiers.Add(modifier);
            var go = Prefab("ProductService");
            go.AddComponent<ProductService>()._productDataSetting = setting;
            return go;
        }

        static LogicCamerasConfigurableSetting LogicCameras()
        {
            var setting = ScriptableObject.CreateInstance<LogicCamerasConfigurableSetting>();
            // Index 0 feeds the PI camera setting and index 1 the PO one, so Instructor needs at
            // least two entries.
            setting.PICameraSetting = Cameras.Instructor[0];
            setting.POCameraSetting = Cameras.Instructor[1];
            return setting;
        }

        // The session: the trainee's session starts, the exercise loads, then runs on its clock.
        static GameObject SimulatorFsm()
        {
            var go = Prefab("SimulatorFsm");
            var playMaker = go.AddComponent<PlayMakerFSM>();
            playMaker.FsmName = "Simulator";
            var fsm = playMaker.Fsm;
            fsm.AddState("Idle");
            // Session leaves on FINISHED to Load Exercise, and Load Exercise leaves on
            // ExerciseStarted to Exercise.
            fsm.AddState("Session", new Screens.SendToFsm { Target = "Session", EventName = StartSession });
            fsm.AddState("Load Exercise", new StartExerciseAction { startExerciseEvent = FsmEvent.GetFsmEvent(ExerciseStarted) });
            // Both the time end and the escape end raise Screens.ExerciseEnd; the states that
            // handle it come from Screens.AddSimulatorStates.
            fsm.AddState("Exercise", new ExerciseTimeAction(), new SetKeyboardModeAction { KeyboadMode = KeyboarMode.Default }, new EnableCamerasAction { enableCamera = true }, new WorkflowStatusAction { status = TellaDor.Services.WorkFlow.WorkflowStatus.Simulation }, new ReplayScreen.Show(),
                new WaitForFSMToEndAction { TimeEndEvent = FsmEvent.GetFsmEvent(Screens.ExerciseEnd), EscapeEndEvent = FsmEvent.GetFsmEvent(Screens.ExerciseEnd) });
            // The StartSimulator event enters Session from any state, including a running
            // exercise.
            fsm.AddGlobalTransition("StartSimulator", "Session");
            fsm.AddTransition("Session", FsmEvent.Finished.Name, "Load Exercise");
            fsm.AddTransition("Load Exercise", ExerciseStarted, "Exercise");
            Screens.AddSimulatorStates(fsm);
            go.AddComponent<PIError>();
            // The second FSM on this object is named "Session", the Target that the simulator's
            // Session state sends to.
            SessionFsm(go.AddComponent<PlayMakerFSM>());
            go.AddComponent<FsmInjector>();
            return go;
        }

        // The trainee's session, beside the simulator's FSM: its time runs over the exercises, and its end ends the one
        // that runs
        static void SessionFsm(PlayMakerFSM playMaker)
        {
            playMaker.FsmName = "Session";
            var fsm = playMaker.Fsm;
            fsm.AddState("Idle");
            fsm.AddState("Session", new SessionTimeAction(), new WaitForSessionTimeAction { TimeUpEvent = FsmEvent.GetFsmEvent(SessionTimeUp) });
            fsm.AddState("Session Time Up", new Screens.SendToFsm { EventName = Screens.ExerciseEnd });
            fsm.AddGlobalTransition(StartSession, "Session");
            fsm.AddTransition("Session", SessionTimeUp, "Session Time Up");
        }

        // The login: the trainee is identified by the fingerprint reader.
        static GameObject LoginFsm()
        {
            var go = Prefab("LoginFsm");
            var playMaker = go.AddComponent<PlayMakerFSM>();
            playMaker.FsmName = "Login";
            var fsm = playMaker.Fsm;
            // The three fingerprint strings are fetched by name from this FSM's own variables, so
            // the action writes them where the FSM's other states can read them.
            fsm.AddState("Identify", new ReadFingerprintAction
            {
                EventSuccess = FsmEvent.GetFsmEvent("IDENTIFIED"),
                EventError = FsmEvent.GetFsmEvent("IDENTIFICATION FAILED"),
                FingerprintFIR = fsm.Variables.GetVariable<FsmString>("FingerprintFIR"),
                Fingerprint64WSQ = fsm.Variables.GetVariable<FsmString>("Fingerprint64WSQ"),
                FingerprintBase64JPG = fsm.Variables.GetVariable<FsmString>("FingerprintBase64JPG")
            });
            fsm.AddState("Identified");
            fsm.AddState("Identification Failed");
            // Both result states have no actions; what follows them is added by
            // Screens.AddLoginStates.
            fsm.AddTransition("Identify", "IDENTIFIED", "Identified");
            fsm.AddTransition("Identify", "IDENTIFICATION FAILED", "Identification Failed");
            Screens.AddLoginStates(fsm);
            go.AddComponent<FsmInjector>();
            return go;
        }
    }
}
