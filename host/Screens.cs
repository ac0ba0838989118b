// The screens' flow, an option of the host (a login file as its third argument): the simulator FSM waits in its Login
// state while the login FSM shows the CIP login screen through the GUI service; the login file types the trainee's
// CIP into its field and presses its accept button; the CIP login sends its FSM event, then the CPF screen; the menu is
// chosen (SelectConfirmMenuAction: free practice), the exercise confirmation shows the exercise's parameters, and its
// accept button sends the simulator FSM on to the session and the exercise as without it.
// The instructor's panel of the scene dumpers' charge level is on the dumper's screen, with or without the login.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.HUD;
using TellaDor.HUD.DataObject;
using TellaDor.HUD.Services;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    public static class Screens
    {
        // A screen's widget of that name, as the user works it: a slider takes the value, anything else is clicked
        public static bool Widget(string name, float value)
        {
            // GameObject.Find only finds active objects, so a hidden widget gives false and
            // nothing is worked.
            var widget = GameObject.Find(name);
            if (widget == null) return false;
            // The invariant culture keeps a dot as the decimal sign in the log, whatever the
            // machine's locale.
            Debug.Log("Input: " + name + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var slider = widget.GetComponent<TellaDor.HUD.HSlider>();
            // A slider only takes the value; on any other widget, every component that takes
            // pointer clicks gets one click, and the value is only logged.
            if (slider != null) slider.value = value;
            else foreach (var handler in widget.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
                handler.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            return true;
        }

        /// <summary>
        /// These names tie the parts together: the event names must match the transitions in
        /// AddSimulatorStates and AddLoginStates and the events the screens' descriptors and
        /// buttons send, and each screen id is also its prefab path in Register.
        /// </summary>
        public const string StartLogin = "StartLogin";
        public const string ShowCIPLogin = "SHOW CIP LOGIN";
        public const string CIPAccepted = "CIP ACCEPTED";
        public const string ExerciseConfirmed = "EXERCISE CONFIRMED";
        public const string CIPLoginScreen = "HUD/Login/CIPLogin";
        public const string CPFScreen = "HUD/Login/CPFDigits";
        public const string CPFRead = "CPF READ";
        public const string ExerciseConfirmScreen = "HUD/Login/ExerciseConfirm";
        public const string CancelExercise = "CANCEL EXERCISE";
        public const string ExerciseEnd = "EXERCISE END";
        public const string ResultsScreen = "HUD/Results";
        public const string ResultsClosed = "RESULTS CLOSED";
        public const string PIErrorEvent = "gPIError";

        /// <summary>
        /// The login file's steps as (seconds after the step runner starts, step, value), sorted by
        /// time. Start fills it, Configure reads it, Steps.Update drains it and Stop clears it;
        /// null means the run has no login file.
        /// </summary>
        static Queue<(float time, string step, string value)> steps;

        /// <summary>
        /// The comparison is case-sensitive, so "login.TXT" is not taken as a login file.
        /// </summary>
        public static bool IsLogin(string file) => Path.GetExtension(file) == ".txt";

        public static void Start(string loginFile) => Start(File.ReadAllLines(loginFile));

        public static void Start(IEnumerable<string> lines)
        {
            // Each line is trimmed, and empty lines and '#' lines are skipped. The rest splits on
            // whitespace into at most three parts, so the value keeps its inner spaces: "2.5 CIP
            // 12345" gives (2.5, "CIP", "12345"), and "3 Accept" gives (3, "Accept", ""). OrderBy
            // is stable, so steps at the same time keep their file order.
            steps = new Queue<(float, string, string)>(lines
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split((char[])null, 3, System.StringSplitOptions.RemoveEmptyEntries))
                .Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), p[1], p.Length > 2 ? p[2] : string.Empty))
                .OrderBy(l => l.Item1));
            // The queue is filled before the boot starts, so Configure sees the steps when it
            // runs.
            Boot.Start();
        }

        public static void Stop()
        {
            // With the queue gone, Steps.Update stops at its null check, and a later Configure
            // sets up no login.
            steps = null;
            Menus.Stop();
        }

        public static void Configure(FsmConfigurator configurator)
        {
            // A login file's "Finger none": no finger on the fingerprint reader as the login starts
            FingerprintReader.Finger = steps == null || !steps.Any(s => s.step == "Finger" && s.value == "none");
            // Without a login file the FSM keeps its own initial event, and no step runner or
            // event system is made.
            if (steps == null) return;
            // StartLogin is a global transition of the simulator FSM to its Login state, which
            // asks the login FSM to show the CIP login.
            configurator.InitialFsmEventName = StartLogin;
            // The step runner takes its start time in its own Start, and every step time counts
            // from there.
            new GameObject("LoginSteps").AddComponent<Steps>();
            // The clicks that Widget, Click and Down send are built on EventSystem.current, so an
            // event system must exist.
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        }

        public static void Register(System.Func<string, GameObject> prefab)
        {
            // The GUI service's screen list is a non-public field of
            // AbstractStateMachineGUIService, reached by reflection. Each ScreenReference added
            // below uses the same constant as its id and as its prefab path.
            var gui = Resources.Load<GameObject>(HUDInstaller.GUIServicePrefab).GetComponent<GUIService>();
            var screens = (List<ScreenReference>)typeof(AbstractStateMachineGUIService)
                .GetField("screens", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gui);
            screens.Add(new ScreenReference { id = CIPLoginScreen, prefabPath = new[] { CIPLoginScreen } });
            // The instructor panels go onto the machine's HUD screen whether or not a login file
            // is given, since Register does not look at the steps.
            InstructorPanels(Resources.Load<GameObject>(Hud.Screen(Vehicles.Machine)));
            screens.Add(new ScreenReference { id = CPFScreen, prefabPath = new[] { CPFScreen } });
            Hud.RegisterScreen(CPFScreen, CPFDigits);
            // The CPF digit prefab is a button with a HUD_E_CPFDigit that shows its number label
            // and arrows. It is registered under the name "CPFDigit" for the digits that the CPF
            // screen creates.
            var digit = prefab("CPFDigit");
            var button = Child<Button>(digit, "Button");
            var cpfDigit = button.gameObject.AddComponent<HUD_E_CPFDigit>();
            cpfDigit.numberLabel = Child<Text>(button.gameObject, "Number");
            cpfDigit.arrowGroup = Child<RectTransform>(button.gameObject, "Arrows").gameObject;
            Resources.Register("CPFDigit", digit);
            screens.Add(new ScreenReference { id = ExerciseConfirmScreen, prefabPath = new[] { ExerciseConfirmScreen } });
            Hud.RegisterScreen(ExerciseConfirmScreen, ExerciseConfirm);
            screens.Add(new ScreenReference { id = ResultsScreen, prefabPath = new[] { ResultsScreen } });
            Hud.RegisterScreen(ResultsScreen, go => Hud.Panel<HDES_ResultsParamDescription, HCOM_ResultsParamDescription>(go, "ResultsParamDescription"));
            // Each row of the exercise confirmation is an HDES_InfoParam with a title and a value
            // text.
            var row = prefab("XMLParamsInfoButton");
            var info = row.AddComponent<HDES_InfoParam>();
            info.m_Title = Child<Text>(row, "Title");
            info.m_Value = Child<Text>(row, "Value");
            Resources.Register("XMLParamsInfoButton", row);
            // The menus and the replay add their own screens to the same list.
            Menus.Register(prefab, screens);
            ReplayScreen.Register(prefab, screens);
            SpecialScreens(prefab(HUDInstaller.SpecialScreenServicePrefab));
            Minimap.Register(prefab);
            // The CIP login screen's builder: each widget is a new empty child of the given name,
            // which the descriptor then holds.
            Hud.RegisterScreen(CIPLoginScreen, screen =>
            {
                var go = new GameObject("CIPLogin");
                go.transform.SetParent(screen.transform, false);
                var descriptor = go.AddComponent<HDES_CIPLogin>();
                descriptor.CIPInputField = Child<InputField>(go, "CIPInputField");
                descriptor.UserText = Child<Text>(go, "UserText");
                descriptor.AcceptButton = Child<Button>(go, "AcceptButton");
                descriptor.InfoHelpGroup = Child<RectTransform>(go, "InfoHelpGroup").gameObject;
                descriptor.IncorrectCIPFormat = Child<Text>(go, "IncorrectCIPFormat");
                // The format warning holds a locution key and starts hidden.
                descriptor.IncorrectCIPFormat.text = "Locution_CIPFormat";
                descriptor.IncorrectCIPFormat.gameObject.SetActive(false);
                // The accept event is CIPAccepted, which takes the login FSM from "CIP Login" to
                // "CPF Login".
                descriptor.FsmAcceptEvent = CIPAccepted;
                go.AddComponent<HCOM_CIPLogin>();
                Menus.OpenURLButton(screen);
            });
        }

        static void InstructorPanels(GameObject screen)
        {
            var go = new GameObject("SceneDumperChargeLevel");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_PI_SceneDumperChargeLevel>();
            // Each pair is a toggle's child name, which must also be the
            // HDES_PI_SceneDumperChargeLevel field that it fills by reflection, and the fraction
            // of the charge that it sets in SCENE_DUMPERS_WEIGHT_CHARGE, from 0 up to 1 in
            // quarters.
            foreach (var (field, value) in new[] { ("Charge00Button", "0"), ("Charge25Button", "0.25"), ("Charge50Button", "0.5"), ("Charge75Button", "0.75"), ("Charge100Button", "1") })
            {
                var button = Child<Toggle>(go, field);
                var piValue = button.gameObject.AddComponent<HCOM_PI_Value>();
                piValue.ParamName = "SCENE_DUMPERS_WEIGHT_CHARGE";
                piValue.Value = value;
                typeof(HDES_PI_SceneDumperChargeLevel).GetField(field).SetValue(descriptor, button);
            }
            go.AddComponent<HCOM_PI_SceneDumperChargeLevel>();
            // ToggleLog's default label names this panel.
            go.AddComponent<ToggleLog>();
            SpawnPanel(screen);
            CollisionPanel(screen);
            Hud.Panel<HDES_PI_SnowThickness, HCOM_PI_SnowThickness>(screen, "SnowThickness");
            Minimap.Panel(screen);
            PedalsGraph(screen);
        }

        static void SpawnPanel(GameObject screen)
        {
            var go = new GameObject("Spawn");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_PI_Spawn>();
            descriptor.InstructorPositionCategory = Child<RectTransform>(go, "InstructorPositionCategory").gameObject;
            descriptor.InstructorSpawnOnDemandCategory = Child<RectTransform>(go, "InstructorSpawnOnDemandCategory").gameObject;
            descriptor.SpawnButtons = new List<Selectable>();
            // There are two spawn points. The children's names count from 1 and the indexes from
            // 0, so Spawn1/Spawn1Button sets index 0.
            for (int i = 0; i < 2; i++)
            {
                var button = Child<Toggle>(Child<RectTransform>(go, "Spawn" + (i + 1)).gameObject, "Spawn" + (i + 1) + "Button");
                button.gameObject.AddComponent<HDES_PI_SpawnValue>().SpawnPointIndex = i;
                button.gameObject.AddComponent<HCOM_PI_SpawnValue>();
                descriptor.SpawnButtons.Add(button);
            }
            go.AddComponent<HCOM_PI_Spawn>();
            // SpawnLog logs the chosen spawn toggle as ToggleLog does, and also where the machine
            // lands.
            go.AddComponent<SpawnLog>().Label = "spawn point";
        }

        // The instructor's telemetry graphs: the pedals', the consumption's and emissions' (in l/100 km, in km/l, and
        // the logistics simulator's in l/h)
        static void PedalsGraph(GameObject screen)
        {
            // Each graph's type is found by its full name in the assembly of AbstractHComponent,
            // and each toggle's name is also the graph field that it fills.
            Graph(screen, "PedalsGraph", "TellaDor.HUD.CarPedalsGraphManager", "BrakeToggle", "AcceleratorToggle", "ClutchToggle");
            Graph(screen, "ConsumptionGraph", "TellaDor.HUD.ConsumptionEmissionsGraphManager", "AverageFuelToggle", "FuelToggle", "EmissionToggle");
            Graph(screen, "ConsumptionKmPerLiterGraph", "TellaDor.HUD.ConsumptionInKmPerLeterEmissionsGraphManager", "AverageFuelToggle", "FuelToggle", "EmissionToggle");
            // The l/h graph has no average toggle.
            Graph(screen, "ConsumptionLiterHourGraph", "TellaDor.HUD.LogSimConsumptionEmissionsGraphManager", "FuelToggle", "EmissionToggle");
        }

        static void Graph(GameObject screen, string name, string type, params string[] toggles)
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform, false);
            var graph = go.AddComponent(typeof(AbstractHComponent).Assembly.GetType(type));
            foreach (var field in toggles)
            {
                var toggle = Child<Toggle>(go, field);
                // All toggles start on, so every channel starts shown.
                toggle.isOn = true;
                graph.GetType().GetField(field).SetValue(graph, toggle);
            }
            // The null-conditional call skips its argument too, so only graph types that have an
            // AverageFuelText field get that child.
            graph.GetType().GetField("AverageFuelText")?.SetValue(graph, Child<Text>(go, "AverageFuelText"));
            go.AddComponent<GraphLog>();
        }

        class GraphLog : MonoBehaviour
        {
            /// <summary>
            /// The last whole second logged. It starts at 0, so the first log comes in second 1.
            /// </summary>
            int second;

            void Update()
            {
                // At most one log per whole second of game time: frames at 1.02 s, 1.5 s and 2.01
                // s log at 1.02 s and 2.01 s.
                if (Mathf.FloorToInt(Time.time) <= second) return;
                second = Mathf.FloorToInt(Time.time);
                var graph = GetComponent<TelemetryGraphManager>();
                // Each channel gives its header, shown or hidden, its sample count and its last
                // sample to two decimals, for example "Brake shown, 30 samples, last 0.5". The
                // average's text is added when the graph has one.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Graph {0} at {1:F0} s: ", name, Time.time) + string.Join("; ", graph.Channels.Select(c =>
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2} samples{3}", c.Id.Header, c.Visible ? "shown" : "hidden", c.Samples.Count,
                        c.Samples.Count > 0 ? string.Format(CultureInfo.InvariantCulture, ", last {0:0.##}", c.Samples[c.Samples.Count - 1]) : string.Empty)))
                    + (graph.GetType().GetField("AverageFuelText")?.GetValue(graph) is Text average ? "; average '" + average.text + "'" : string.Empty));
            }
        }

        static void CollisionPanel(GameObject screen)
        {
            var go = new GameObject("InstructorCollision");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_PI_InstructorCollision>();
            descriptor.EnableButton = Child<Toggle>(go, "EnableCollisionsButton");
            descriptor.DisableButton = Child<Toggle>(go, "DisableCollisionsButton");
            // Only the enable button sets activatePhysics; the disable button keeps its default.
            descriptor.EnableButton.gameObject.AddComponent<HDES_PI_PhysicsButton>().activatePhysics = true;
            descriptor.DisableButton.gameObject.AddComponent<HDES_PI_PhysicsButton>();
            descriptor.EnableButton.gameObject.AddComponent<HCOM_PI_PhysicsButton>();
            descriptor.DisableButton.gameObject.AddComponent<HCOM_PI_PhysicsButton>();
            go.AddComponent<HCOM_PI_InstructorCollision>();
            go.AddComponent<ToggleLog>().Label = "collisions";
        }

        static void SpecialScreens(GameObject service)
        {
            // The special screen service's prefab gets a canvas, the manager and the service.
            service.AddComponent<Canvas>();
            var manager = service.AddComponent<SpecialScreenManager>();
            service.AddComponent<SpecialScreenService>();
            var screen = new GameObject("RolloverPrevention");
            // The rollover screen hangs under the service's parent, beside it and not inside it.
            screen.transform.SetParent(service.transform.parent, false);
            screen.AddComponent<RectTransform>();
            var rollover = screen.AddComponent<RolloverPreventionScreen>();
            foreach (var field in new[] { "dial", "leftPosition", "rightPosition", "vehicle" })
                Vehicles.SetField(rollover, field, Child<RectTransform>(screen, field));
            // The left end stays at the origin, so the two ends are 100 units apart.
            screen.transform.Find("rightPosition").localPosition = new Vector3(100f, 0f, 0f);
            screen.AddComponent<RolloverLog>();
            // The database is built in memory, and its only entry pairs RolloverPrevention with
            // this screen.
            manager.ddbb = ScriptableObject.CreateInstance<SpecialScreenDatabase>();
            manager.ddbb.specialScreens.Add(new ScreenIdValuePair { id = SpecialScreenID.RolloverPrevention, screenGo = screen });
            Host.SpecialScreens.Add(manager.ddbb, service);
            // The service is registered under the prefab name that HUDInstaller loads.
            Resources.Register(HUDInstaller.SpecialScreenServicePrefab, service);
        }

        class RolloverLog : MonoBehaviour
        {
            int second;

            void Update()
            {
                if (Mathf.FloorToInt(Time.time) <= second) return;
                second = Mathf.FloorToInt(Time.time);
                // DeltaAngle turns eulerAngles.z into a signed roll from -180 to 180: 350 degrees
                // is logged as -10.0.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Special screen {0} at {1:F0} s: dial at {2:F1}, machine rolled {3:F1} deg",
                    name, Time.time, transform.Find("dial").localPosition.x, Mathf.DeltaAngle(0f, transform.Find("vehicle").eulerAngles.z)));
            }
        }

        class ToggleLog : MonoBehaviour
        {
            public string Label = "scene dumpers' charge level";
            string shown;

            void Update()
            {
                // This is the first toggle that is on, in hierarchy order, or "none".
                var on = GetComponentsInChildren<Toggle>().Where(t => t.isOn).Select(t => t.name).FirstOrDefault() ?? "none";
                // shown starts null, so the first frame always logs. After that a line is logged
                // only when the choice changes.
                if (on == shown) return;
                shown = on;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "PI at {0:F1} s: {1} {2}", Time.time, Label, on));
            }
        }

        // The machine's position once the spawner has placed it: its bodies take their place at the physics' next step
        class SpawnLog : ToggleLog
        {
            /// <summary>
            /// The vehicle service is optional. Without it no spawn is heard and only the toggles
            /// are logged.
            /// </summary>
            VehicleDynamics.IVehicleService vehicles;
            bool placed, stepped;

            void Start()
            {
                vehicles = Boot.Context.Container.TryResolve<VehicleDynamics.IVehicleService>();
                if (vehicles != null) vehicles.OnCompletedSpawn += () => placed = true;
            }

            /// <summary>
            /// A spawn heard between fixed steps is logged only after one fixed step has run, once
            /// the bodies are in place.
            /// </summary>
            void FixedUpdate() => stepped = placed;

            void LateUpdate()
            {
                if (!stepped) return;
                // Both flags are cleared, so each spawn is logged once.
                placed = stepped = false;
                var chassis = vehicles.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleTransform>().Transform;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "PI at {0:F1} s: machine placed at ({1:F1}, {2:F1}, {3:F1})", Time.time, chassis.position.x, chassis.position.y, chassis.position.z));
            }
        }

        // The CPF screen: its digits are created when it shows (Product_CPFDigits of them), then read on accept.
        static void CPFDigits(GameObject screen)
        {
            var go = new GameObject("CPFDigits");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_CPFDigits>();
            descriptor.formTitle = Child<Text>(go, "formTitle");
            descriptor.acceptButton = Child<Button>(go, "acceptButton");
            descriptor.grid = Child<HorizontalLayoutGroup>(go, "grid");
            descriptor.infoHelpGroup = Child<CanvasGroup>(go, "infoHelpGroup").gameObject;
            // The descriptor sends CPFRead once the CPF is read, which takes the login FSM from
            // "CPF Login" to "Menu".
            descriptor.CPFConfirmReadEventName = CPFRead;
            go.AddComponent<HCOM_DinamicCpfDigits>();
        }

        // The exercise confirmation: the rows of the exercise's parameters (the XMLParamsInfoButton prefab), the scenery's
        // and the machine's, and its buttons, which send their events to the FSMs.
        static void ExerciseConfirm(GameObject screen)
        {
            var go = new GameObject("ExerciseConfirm");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_ExerciseConfirm>();
            descriptor.gridScenaryParameters = Child<VerticalLayoutGroup>(go, "gridScenaryParameters");
            descriptor.gridVehicleParameters = Child<VerticalLayoutGroup>(go, "gridVehicleParameters");
            // ExerciseConfirmed moves the simulator FSM from "Login" to "Exercise Chosen" and the
            // login FSM to "Exercise Confirmed"; cancel returns the login FSM to "Menu".
            descriptor.acceptButton = FsmEventButton(go, "AcceptExercise", ExerciseConfirmed);
            descriptor.cancelButton = FsmEventButton(go, "CancelExercise", CancelExercise);
            go.AddComponent<HCOM_ExerciseConfirm>();
        }

        static GameObject FsmEventButton(GameObject parent, string name, string fsmEvent)
        {
            var button = Child<Button>(parent, name);
            button.gameObject.AddComponent<HFsmEventButton>().fsmEvent = fsmEvent;
            return button.gameObject;
        }

        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            // Each call makes a new child, so two calls with one name give two children.
            // worldPositionStays false keeps the child at its local origin under the parent.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // GetOrAddComponent adds the component unless the new object already has one, as it
            // has a Transform.
            return go.GetOrAddComponent<T>();
        }

        public static void AddSimulatorStates(Fsm fsm)
        {
            // On entering Login, the login FSM gets ShowCIPLogin, its global transition to "CIP
            // Login".
            fsm.AddState("Login", new SendToFsm { Target = "Login", EventName = ShowCIPLogin });
            fsm.AddGlobalTransition(StartLogin, "Login");
            // ApplyChoice finishes at once, so FINISHED goes straight on to "Session".
            fsm.AddState("Exercise Chosen", new ApplyChoice());
            fsm.AddTransition("Login", ExerciseConfirmed, "Exercise Chosen");
            fsm.AddTransition("Exercise Chosen", FsmEvent.Finished.Name, "Session");
            // The same ExerciseResult variable is filled by the consolidation and read by
            // ResultsLog, which comes after it in the state's action order.
            var result = fsm.Variables.GetVariable<FsmObject>("ExerciseResult");
            // Either escape or the exit button sends ResultsClosed, whichever comes first.
            fsm.AddState("Results", new ConsolidateExerciseResultAction { ResultObject = result }, new ConsolidateResultsErrorsAction(), new ResultsLog { Result = result },
                new ShowScreen { ScreenId = ResultsScreen }, new WaitForEscapePressedAction { EscapeEndEvent = FsmEvent.GetFsmEvent(ResultsClosed) },
                new WaitForExitButtonAction { ButtonEvent = FsmEvent.GetFsmEvent(ResultsClosed) });
            fsm.AddTransition("Exercise", ExerciseEnd, "Results");
            // The trainee leaves the results (escape, or the GUI's exit button): the session's end
            fsm.AddState("Session End");
            fsm.AddTransition("Results", ResultsClosed, "Session End");
            // An error that the GUI reports to the instructor's station (PIError, on the FSM's object)
            fsm.AddState("PI Error");
            fsm.AddGlobalTransition(PIErrorEvent, "PI Error");
        }

        public static void AddLoginStates(Fsm fsm)
        {
            // Both login screens are shown as the trainee's (IsStudent).
            fsm.AddState("CIP Login", new ShowScreen { ScreenId = CIPLoginScreen, Data = new InfoScreenData { IsStudent = true } });
            // CpfStringContainer names the login FSM's "CPF" string, which the step runner's CPF
            // log reads by that name.
            fsm.AddState("CPF Login", new ShowScreen { ScreenId = CPFScreen, Data = new CPFScreenData { IsStudent = true, CpfReadFsmEventName = CPFRead, CpfStringContainer = "CPF" } });
            fsm.Variables.GetVariable<FsmString>("CPF");
            // Free practice only: IsTeachingPlan is false.
            fsm.AddState("Menu", new SelectConfirmMenuAction
            {
                ShowFreePracticeScreen = FsmEvent.GetFsmEvent("FREE PRACTICE"),
                ShowTeachingPlanScreen = FsmEvent.GetFsmEvent("TEACHING PLAN"),
                IsTeachingPlan = false
            });
            fsm.AddState("Exercise Confirm", new ShowExerciseConfirm());
            // The state has no actions, so the login FSM stays there once the exercise is
            // confirmed.
            fsm.AddState("Exercise Confirmed");
            fsm.AddGlobalTransition(ShowCIPLogin, "CIP Login");
            fsm.AddTransition("CIP Login", CIPAccepted, "CPF Login");
            fsm.AddTransition("CPF Login", CPFRead, "Menu");
            // The menus' states sit between "Menu" and "Exercise Confirm".
            Menus.AddLoginStates(fsm);
            fsm.AddTransition("Exercise Confirm", ExerciseConfirmed, "Exercise Confirmed");
            fsm.AddTransition("Exercise Confirm", CancelExercise, "Menu");
        }

        public class ShowScreen : FsmStateAction
        {
            public string ScreenId;
            public object Data;

            [Inject]
            DiContainer container;

            public override void OnEnter()
            {
                Debug.Log(Fsm.Name + " FSM: " + State.Name + " shows the screen " + ScreenId);
                // The GUIService is resolved on each entry. The action never calls Finish, so the
                // state waits for its screen's event.
                container.Resolve<GUIService>().ShowScreen(ScreenId, Data);
            }
        }

        public class ShowExerciseConfirm : FsmStateAction
        {
            [Inject]
            DiContainer container;

            public override void OnEnter()
            {
                var offered = container.Resolve<TellaDor.Configuration.IConfiguration>().OriginalSimParametersDB.Parameters;
                var data = new HUDExerciseConfirmScreenData();
                // Only the exercise's parameters whose key the configuration's original parameter
                // list offers become rows. An exercise with EXERCISE_ID and VEHICLE_TYPE, where
                // only VEHICLE_TYPE is offered, shows one row.
                foreach (var parameter in container.Resolve<IContextService>().OriginalExerciseParameteres.Where(p => offered.Any(o => o.key == p.Key)))
                    data.Params[parameter.Key] = parameter.Value;
                Debug.Log("Login FSM: " + State.Name + " shows the screen " + ExerciseConfirmScreen + " with " + string.Join(", ", data.Params.Select(p => p.Key + " " + p.Value)));
                container.Resolve<GUIService>().ShowScreen(ExerciseConfirmScreen, data);
            }
        }

        // What the exercise's result consolidated (ConsolidateExerciseResultAction)
        public class ResultsLog : FsmStateAction
        {
            public FsmObject Result;

            public override void OnEnter()
            {
                // The variable must hold an ExerciseResult, which the consolidation before it in
                // the state sets.
                var result = (ExerciseResult)Result.Value;
                // Infractions and Events are read without a null check, while the other
                // collections count as 0 when null. Items {10} and {11} add each list in
                // parentheses after its count, for example "2 infractions (code category -5 at
                // 12.3 s, ...)".
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "Results: ExerciseResult with {0} infractions{10}, {1} events{11}, goals {2}, points {3} to {4}, " +
                    "TM variables {5}, average cycle {6:F0} s, shovel cycles {7}, dumper cycles {8}, backhoe cycles {9}",
                    result.Infractions.Count, result.Events.Count, result.Goals?.Count ?? 0, result.StartingPoints, result.EndPoints, result.TMVariables?.Count ?? 0,
                    result.AVGCycleTime, result.ShovelCycles?.Count ?? 0, result.DumperCycles?.Count ?? 0, result.BackhoeCycles?.Count ?? 0,
                    List(result.Infractions.Select(i => string.Format(CultureInfo.InvariantCulture, "{0} {1} -{2} at {3:F1} s", i.Code, i.Category, i.Points, i.Time))),
                    List(result.Events.Select(e => string.Format(CultureInfo.InvariantCulture, "{0} at {1:F1} s", e.Code, e.Time)))));
                Finish();
            }

            /// <summary>
            /// An empty list adds nothing, so no empty parentheses appear.
            /// </summary>
            static string List(IEnumerable<string> entries) => entries.Any() ? " (" + string.Join(", ", entries) + ")" : "";
        }

        // What the menus give with the confirmed exercise: the infractions that it scores, or its machine's filter
        public class ApplyChoice : FsmStateAction
        {
            [Inject]
            IContextService context;

            public override void OnEnter()
            {
                // The infractions are set from the exercise's original parameters before FINISHED
                // leads to the session.
                Infractions.Start(context, context.OriginalExerciseParameteres);
                Finish();
            }
        }

        public class SendToFsm : FsmStateAction
        {
            /// <summary>
            /// Any target other than "Login" goes to the simulator FSM's object.
            /// </summary>
            public string Target = "Simulator";
            public string EventName;

            [Inject]
            FsmFactory factory;

            public override void OnEnter()
            {
                Debug.Log(Target + " FSM: " + EventName);
                var target = Target == "Login" ? factory.GetLoginFsm() : factory.GetSimulatorFsm();
                // Of the FSMs on that object, the one named as the target gets the event.
                target.GetComponents<PlayMakerFSM>().First(f => f.FsmName == Target).SendEvent(EventName);
                Finish();
            }
        }

        class Steps : MonoBehaviour
        {
            float start;

            void Start() => start = Time.time;

            // The CPF's digits take the value's digits in order, as the trainee sets them; AcceptCPF presses its accept button.
            static void CPF(string step, string value)
            {
                // Inactive objects are included, so the digits are found while the screen is
                // hidden.
                var cpf = FindObjectOfType<HDES_CPFDigits>(true);
                var digits = cpf.grid.GetComponentsInChildren<HUD_E_CPFDigit>();
                if (step == "CPF")
                    for (int i = 0; i < digits.Length && i < value.Length; i++)
                        digits[i].number = value[i] - '0';
                else
                    ((Button)cpf.acceptButton).onClick.Invoke();
                Debug.Log($"Login: {step} '{value}': {digits.Length} digits '{string.Concat(digits.Select(d => d.number))}', " +
                          $"login FSM's CPF '{Object.FindObjectsOfType<PlayMakerFSM>().First(f => f.FsmName == "Login").FsmVariables.FindFsmString("CPF")}'");
            }

            // A pointer down on the object of that name (the machine's body on the minimap)
            static void Down(string name)
            {
                // The name is matched as a substring of the trigger's name, and the first match is
                // used.
                var target = FindObjectsOfType<UnityEngine.EventSystems.EventTrigger>().FirstOrDefault(t => t.name.Contains(name));
                Debug.Log("Login: Down " + name + (target == null ? ": nothing of that name" : string.Empty));
                target?.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            }

            static void Click(string name)
            {
                // The name must match exactly, and only active widgets are found.
                var widget = FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == name);
                if (widget == null)
                {
                    Debug.LogError("Login: no widget " + name + " to click");
                    return;
                }
                Debug.Log("Login: Click " + name);
                foreach (var handler in widget.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
                    handler.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                // A button that takes no pointer click itself gets its onClick
                if (!(widget is UnityEngine.EventSystems.IPointerClickHandler)) (widget as Button)?.onClick.Invoke();
            }

            void Update()
            {
                // Every step that is due runs in this frame, so steps with the same time run
                // together in file order.
                while (steps != null && steps.Count > 0 && steps.Peek().time <= Time.time - start)
                {
                    var (_, step, value) = steps.Dequeue();
                    // The Finger step was already read in Configure.
                    if (step == "Finger")
                        continue;
                    if (step == "Click")
                    {
                        Click(value);
                        continue;
                    }
                    if (step == "Choose")
                    {
                        Menus.Choose(value);
                        continue;
                    }
                    if (step == "Event")
                    {
                        Debug.Log("Login: Event " + value);
                        FindObjectsOfType<PlayMakerFSM>().First(f => f.FsmName == "Login").SendEvent(value);
                        continue;
                    }
                    if (step == "Down")
                    {
                        Down(value);
                        continue;
                    }
                    if (step == "Key")
                    {
                        // The value is a KeyCode name and 1 or 0: "Space 1" holds Space down and
                        // "Space 0" lets it go.
                        var key = value.Split(' ');
                        Debug.Log("Login: key " + key[0] + (key[1] == "1" ? " down" : " up"));
                        Input.SetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), key[0]), key[1] == "1");
                        continue;
                    }
                    // The screen's parameters follow its id: a GIF's folder of frames and its fps, a video's file
                    if (step == "Special")
                    {
                        var words = value.Split(' ');
                        Boot.Context.Container.Resolve<ISpecialScreenService>().ShowScreen((SpecialScreenID)System.Enum.Parse(typeof(SpecialScreenID), words[0]), 0f, 0f, 300f, 200f,
                            words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? (object)f : w).ToArray());
                        continue;
                    }
                    if (step == "CPF" || step == "AcceptCPF")
                    {
                        CPF(step, value);
                        continue;
                    }
                    // Only CIP and Accept are left, and both need the CIP login screen, found even
                    // while it is hidden.
                    var login = FindObjectOfType<HDES_CIPLogin>(true);
                    if (login == null)
                    {
                        Debug.LogError("Login: no CIP login screen for the step " + step);
                        continue;
                    }
                    if (step == "CIP") login.CIPInputField.text = value;
                    else if (step == "Accept") ((Button)login.AcceptButton).onClick.Invoke();
                    else Debug.LogError("Login: no step " + step);
                    Debug.Log($"Login: {step} '{value}': field '{login.CIPInputField.text}', help {(login.InfoHelpGroup.activeSelf ? "shown" : "hidden")}, " +
                              $"incorrect format {(login.IncorrectCIPFormat.gameObject.activeSelf ? "shown" : "hidden")}, " +
                              $"student's CIP '{Boot.Project.Resolve<IContextService>().CurrentStudent.CIP}'");
                }
            }
        }
    }
}
