// The menus of the screens' flow: the free-practice menu, which the login FSM shows once the menu is chosen (free
// practice), with the parameters of the exercise to choose from; its accept makes the choice the session's exercise and
// goes on to the exercise confirmation. And the configuration screen, which the login FSM shows on its event
// (SHOW CONFIGURATION): the configuration's parameters (Product_ConfigurationParams), whose accept changes them.
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    /// <summary>
    /// Builds the free-practice and configuration menus in code and adds their states to the login
    /// FSM. The event names below serve both as the buttons' FSM events and as the FSM's transition
    /// events.
    /// </summary>
    public static class Menus
    {
        public const string FreePracticeScreen = "HUD/Login/FreePractice";
        public const string FreePracticeAccepted = "FREE PRACTICE ACCEPTED";
        public const string CancelFreePractice = "CANCEL FREE PRACTICE";
        public const string ConfigurationScreen = "HUD/Login/Configuration";
        public const string ShowConfiguration = "SHOW CONFIGURATION";
        public const string ConfigurationAccepted = "CONFIGURATION ACCEPTED";

        public static void Register(System.Func<string, GameObject> prefab, List<ScreenReference> screens)
        {
            // Each screen is listed in the given references, and its builder method is registered
            // with Hud under the same id, which is also its only prefab path.
            screens.Add(new ScreenReference { id = FreePracticeScreen, prefabPath = new[] { FreePracticeScreen } });
            Hud.RegisterScreen(FreePracticeScreen, FreePractice);
            screens.Add(new ScreenReference { id = ConfigurationScreen, prefabPath = new[] { ConfigurationScreen } });
            Hud.RegisterScreen(ConfigurationScreen, Configuration);
            // The button prefabs are registered under the same strings that are then added to the
            // GUI's element list below. The header prefab takes its Category child as its category
            // text.
            Resources.Register(typeof(ExerciseParam).ToString(), SelectionButton<HWID_ExerciseParameterHSelectionButton>(prefab(typeof(ExerciseParam).ToString())));
            Resources.Register(typeof(ConfigurationParam).ToString(), SelectionButton<HWID_ConfigurationParameterHSelectionButton>(prefab(typeof(ConfigurationParam).ToString())));
            var head = prefab(HWID_ExerciseParamHUnselectableButton.ToString());
            head.AddComponent<Button>();
            head.AddComponent<HWID_ExerciseParamHUnselectableButton>().CategoryText = Child<Text>(head, "Category");
            Resources.Register(HWID_ExerciseParamHUnselectableButton.ToString(), head);
            var gui = Resources.Load<GameObject>(HUDInstaller.GUIServicePrefab).GetComponent<GUIService>();
            // The GUIService prefab's private hudElements list is reached by reflection and gets
            // one reference per registered key, with the key also serving as its prefab path.
            var elements = (List<ResourceReference>)typeof(GUIService)
                .GetField("hudElements", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gui);
            foreach (var element in new[] { typeof(ExerciseParam).ToString(), typeof(ConfigurationParam).ToString(), HWID_ExerciseParamHUnselectableButton.ToString() })
                elements.Add(new ResourceReference { id = element, prefabPath = element });
        }

        /// <summary>
        /// Adds the Button before the selection button component. It wires the title and value
        /// texts to the children named Title and Value, then returns the prefab so it can be
        /// registered.
        /// </summary>
        static GameObject SelectionButton<T>(GameObject go) where T : HSelectionButton
        {
            go.AddComponent<Button>();
            var button = go.AddComponent<T>();
            button.ButtonTitle = Child<Text>(go, "Title");
            button.ValueText = Child<Text>(go, "Value");
            return go;
        }

        static void FreePractice(GameObject screen)
        {
            // The menu object is created under the screen with its local transform kept. Its grid
            // and buttons come from named children found by Screens.Child.
            var go = new GameObject("FreePracticeMenu");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_FreePracticeMenu>();
            descriptor.GridGameObject = Child<VerticalLayoutGroup>(go, "Grid");
            var accept = Child<Button>(go, "AcceptFreePractice");
            // Accept uses the exercise-accepting action with the accepted event, while cancel uses
            // a plain FSM event button. Both are also handed to the descriptor.
            accept.gameObject.AddComponent<HButtonAcceptExerciseAction>().fsmEvent = FreePracticeAccepted;
            descriptor.AcceptButton = accept;
            var cancel = Child<Button>(go, "CancelFreePractice");
            cancel.gameObject.AddComponent<HFsmEventButton>().fsmEvent = CancelFreePractice;
            descriptor.CancelButton = cancel;
            go.AddComponent<HCOM_FreePracticeMenu>();
            go.AddComponent<ListLog>();
        }

        static void Configuration(GameObject screen)
        {
            var go = new GameObject("Configuration");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_Configuration>();
            descriptor.GridGameObject = Child<VerticalLayoutGroup>(go, "Grid");
            var accept = Child<Button>(go, "AcceptConfiguration");
            // Here only the accept button gets an FSM event component; the cancel button is just
            // handed to the descriptor.
            accept.gameObject.AddComponent<HFsmEventButton>().fsmEvent = ConfigurationAccepted;
            descriptor.AcceptButton = accept;
            descriptor.CancelButton = Child<Button>(go, "CancelConfiguration");
            go.AddComponent<HCOM_Configuration>();
            go.AddComponent<ListLog>();
        }

        /// <summary>
        /// The descriptor is given two configuration keys by name: one for the button's
        /// availability and one for the address it opens.
        /// </summary>
        public static void OpenURLButton(GameObject screen)
        {
            var go = new GameObject("OpenURL");
            go.transform.SetParent(screen.transform, false);
            var descriptor = go.AddComponent<HDES_OpenURLFromButton>();
            descriptor.button = Child<Button>(go, "OpenURLButton");
            descriptor.AvailabilityConfigKey = "Product_OpenURL_Available";
            descriptor.URLConfigKey = "Product_OpenURL";
            go.AddComponent<HCOM_openURLFromButton>();
        }

        static T Child<T>(GameObject parent, string name) where T : Component => Screens.Child<T>(parent, name);

        /// <summary>
        /// Menu, Exercise Confirm and CIP Login are referred to by name but not added here.
        /// Configuration is a global target that can be reached from any state.
        /// </summary>
        public static void AddLoginStates(Fsm fsm)
        {
            fsm.AddState("Free Practice", new ShowFreePractice());
            fsm.AddTransition("Menu", "FREE PRACTICE", "Free Practice");
            fsm.AddTransition("Free Practice", FreePracticeAccepted, "Exercise Confirm");
            fsm.AddTransition("Free Practice", CancelFreePractice, "CIP Login");
            fsm.AddState("Configuration", new Screens.ShowScreen { ScreenId = ConfigurationScreen });
            fsm.AddGlobalTransition(ShowConfiguration, "Configuration");
            fsm.AddTransition("Configuration", ConfigurationAccepted, "CIP Login");
        }

        public class ShowFreePractice : FsmStateAction
        {
            /// <summary>
            /// Filled by Zenject's injection. OnEnter resolves the configuration, context and GUI
            /// services from it each time the state is entered.
            /// </summary>
            [Inject]
            DiContainer container;

            public override void OnEnter()
            {
                var offered = container.Resolve<IConfiguration>().OriginalSimParametersDB;
                var exercise = container.Resolve<IContextService>().OriginalExerciseParameteres;
                // TryGetValue leaves id null when EXERCISE_ID is missing, and the template then
                // takes FREE as its id.
                exercise.TryGetValue("EXERCISE_ID", out string id);
                var template = new ExerciseTemplate(id ?? "FREE", "free_practice_title", string.Empty)
                {
                    Parameters = exercise.Where(p => offered.Parameters.Any(o => o.key == p.Key)).Select(p => new Param(p.Key, p.Value, Param.ParamAccesibleType.PUBLIC)
                    {
                        values = new[] { p.Value }.Concat(offered.GetParamByID(p.Key).Values.Select(v => v.Value).Where(v => v != p.Value)).ToArray()
                    }).ToArray()
                };
                // Kept in the static field so that Stop can later tell whether the session still
                // uses this offered exercise.
                offeredExercise = new ExerciseConfiguration(template);
                Debug.Log("Login FSM: " + State.Name + " shows the screen " + FreePracticeScreen + " with " + string.Join(", ", template.Parameters.Select(p => p.key + " " + string.Join("|", p.values))));
                container.Resolve<GUIService>().ShowScreen(FreePracticeScreen, new FreePracticeScreenData(offeredExercise));
            }
        }

        static IExerciseConfiguration offeredExercise;

        /// <summary>
        /// Clears the context's current exercise only when it is the very configuration the
        /// free-practice state offered, then forgets it. With nothing offered, it only resets the
        /// field.
        /// </summary>
        public static void Stop()
        {
            var context = Boot.Project.Resolve<IContextService>();
            if (offeredExercise != null && context.CurrentExerciseConfiguration == offeredExercise)
                context.CurrentExerciseConfiguration = null;
            offeredExercise = null;
        }

        public static void Choose(string key)
        {
            // Finds the first selection button of either parameter kind whose current parameter
            // has the key. The null-conditional casts give null for the other kind, so each button
            // is matched only on its own kind.
            var button = Object.FindObjectsOfType<HSelectionButton>().FirstOrDefault(b =>
                (b as HWID_ExerciseParameterHSelectionButton)?.CurrentParameter.key == key || (b as HWID_ConfigurationParameterHSelectionButton)?.CurrentParameter.key == key);
            if (button == null)
            {
                Debug.LogError("Login: no selection button of " + key + " to choose");
                return;
            }
            Debug.Log("Login: Choose " + key);
            // Runs the button's click handler with null pointer data, as if it had been clicked.
            button.OnPointerClick(null);
        }

        class ListLog : MonoBehaviour
        {
            string shown;

            void Update()
            {
                // Includes inactive buttons and marks them hidden, so showing or hiding a row
                // changes the text and writes a new line.
                var rows = string.Join("; ", GetComponentsInChildren<HSelectionButton>(true).Select(b =>
                    b.ButtonTitle.text + " " + b.ValueText.text + (b.gameObject.activeSelf ? string.Empty : " (hidden)")));
                // An empty menu or an unchanged list writes nothing. Unlike ChangeLog, there is no
                // one-second limit.
                if (rows.Length == 0 || rows == shown) return;
                shown = rows;
                Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "HUD at {0:F1} s: {1} {2}", Time.time, name, rows));
            }
        }
    }
}
