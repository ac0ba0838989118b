/*
 * Builds the HUD's prefabs and logs what they show. Register creates one screen prefab per machine
 * in HudScreens.Panels, one popup per EDefaultPopupPrefabs name and the GUI service prefab that
 * lists the screens. Panels are filled by reflection: each public field of a descriptor subclass
 * gets a generated child widget named after the field, built recursively for arrays, needles,
 * bars, row holders and groups. Each screen's Log reads those same fields back once a second and
 * prints only the widgets that are visible or hold a value. Register must run first, because
 * RegisterScreen creates prefabs through the factory that Register stores.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    public static class Hud
    {
        /// <summary>
        /// Holds the prefab factory from Register. Calling RegisterScreen before Register invokes a
        /// null delegate.
        /// </summary>
        static Func<string, GameObject> newPrefab;

        public static void Register(Func<string, GameObject> prefab)
        {
            newPrefab = prefab;
            var screens = new List<ScreenReference>();
            foreach (var machine in HudScreens.Panels)
            {
                RegisterScreen(Screen(machine.Key), machine.Value);
                // Each screen reference holds one path, the same path its prefab is registered
                // under.
                screens.Add(new ScreenReference { id = machine.Key, prefabPath = new[] { Screen(machine.Key) } });
            }
            HudScreens.TelemetryFilters();
            // Each enum name is both the new prefab's name and its resource path.
            foreach (var popup in Enum.GetNames(typeof(EDefaultPopupPrefabs)))
                Resources.Register(popup, Popup(prefab(popup)));

            var service = prefab(HUDInstaller.GUIServicePrefab);
            var gui = service.AddComponent<GUIService>();
            Vehicles.SetField(gui, "screens", screens);
            Vehicles.SetField(gui, "monitors", new List<HUDMonitor> { new HUDMonitor() });
            Resources.Register(HUDInstaller.GUIServicePrefab, service);
        }

        /// <summary>
        /// For example, Screen("CAT_120_Motograder") gives "HUD/CAT_120_Motograder/Panels".
        /// </summary>
        public static string Screen(string machine) => "HUD/" + machine + "/Panels";

        // Panels added to a machine's screen by the host part of one of its parts
        public static void AddPanels(string path, Action<GameObject> panels) => panels(Resources.Load<GameObject>(path));

        public static void Install(GameObject go, SceneContext context)
        {
            context.Installers.Add(go.AddComponent<HUDInstaller>());
        }

        public static void RegisterScreen(string path, Action<GameObject> panels)
        {
            var go = newPrefab(path);
            go.AddComponent<HScreen>();
            go.AddComponent<Log>();
            // The machine's panels are built after HScreen and Log are added and before the prefab
            // is registered, so the registered prefab is already filled.
            panels(go);
            Resources.Register(path, go);
        }

        // A popup: its title and message, over the screens, and its buttons, which answer with their signals.
        static GameObject Popup(GameObject go)
        {
            // The popup's descriptor gets every widget field. Each dialog signal then gets a
            // Button child with a Title text that shows the signal's name.
            Fill(go, go.AddComponent<HDES_Popup>());
            foreach (DIALOG_SIGNAL signal in Enum.GetValues(typeof(DIALOG_SIGNAL)))
            {
                var button = (Button)Widget(go, signal.ToString(), typeof(Button));
                var dialogButton = button.gameObject.AddComponent<HDialogButton>();
                dialogButton.DialogSignal = signal;
                dialogButton.ButtonTitle = (Text)Widget(button.gameObject, "Title", typeof(Text));
                dialogButton.ButtonTitle.text = signal.ToString();
            }
            return go;
        }

        public static void Panel<TDescriptor, TComponent>(GameObject screen, string name, params string[] lacking)
            where TDescriptor : AbstractHComponentDescriptor where TComponent : AbstractHComponent =>
            Panel<TDescriptor>(screen, name, typeof(TComponent), lacking);

        /// <summary>
        /// Fields listed in lacking get no widget and stay unset on the descriptor.
        /// </summary>
        public static void Panel<TDescriptor>(GameObject screen, string name, Type component, params string[] lacking)
            where TDescriptor : AbstractHComponentDescriptor
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform, false);
            Fill(go, go.AddComponent<TDescriptor>(), lacking);
            go.AddComponent(component);
        }

        static void Fill(GameObject go, AbstractHComponentDescriptor descriptor, params string[] lacking)
        {
            // Only fields declared by descriptor subclasses are filled, because Widgets leaves out
            // the base class's own fields. Log reads back this same set.
            foreach (var field in Widgets(descriptor).Where(f => !lacking.Contains(f.Name)))
                field.SetValue(descriptor, Widget(go, field.Name, field.FieldType));
        }

        static IEnumerable<FieldInfo> Widgets(AbstractHComponentDescriptor descriptor) =>
            descriptor.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.DeclaringType != typeof(AbstractHComponentDescriptor));

        // The images that the panels only move, turn or fill (levers, the machine's parts, the steering, the results' icons)
        static readonly string[] Pictures = { "lServo", "rServo", "lChain", "rChain", "armImage", "backImage", "bucketImage", "steeringImage",
            "leftServoImage", "rightServoImage", "airSpeedWheel", "ParamSprite", "ParamMiniSprite", "EfficiencyErrorImage", "SecurityErrorImage" };

        // Images, texts and sliders are widgets of their own; a needle turns a pivot between 120 and -120 degrees for
        // values 0 to 1; an array holds six widgets. The rpm panel's slider goes up to the engine's 2200 rpm.
        static object Widget(GameObject parent, string name, Type type)
        {
            // An array gets six widgets named after the field with its index. For example, a field
            // lamps gives lamps0 to lamps5, and a Bar therefore logs as n/6.
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), 6);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Widget(parent, name + i, type.GetElementType()), i);
                return array;
            }
            // A needle's pivot turns to 120 degrees at value 0 and to -120 degrees at value 1;
            // value 0.5 gives 0 degrees.
            if (type == typeof(AbstractHComponentDescriptor.Needle))
                return new AbstractHComponentDescriptor.Needle
                {
                    Pivot = (Transform)Widget(parent, name, typeof(Transform)),
                    MinValue = 0, MaxValue = 1, MinValueRotation = 120f, MaxValueRotation = -120f
                };
            if (type == typeof(AbstractHComponentDescriptor.Bar))
                return new AbstractHComponentDescriptor.Bar { BarComponents = (Image[])Widget(parent, name, typeof(Image[])), MinValue = 0, MaxValue = 1 };
            // A list's row prefab (the cycles' rows), or a widget's holder
            if (type == typeof(GameObject))
            {
                var holder = new GameObject(name);
                holder.transform.SetParent(parent.transform, false);
                // A holder whose name ends in GO gets a UICyclesInfo, and each of its public
                // fields becomes a widget under that holder.
                if (name.EndsWith("GO"))
                    foreach (var field in typeof(UICyclesInfo).GetFields())
                        field.SetValue(holder.GetOrAddComponent<UICyclesInfo>(), Widget(holder, field.Name, field.FieldType));
                return holder;
            }
            // A group of widgets (the backhoe's cycles' parameters)
            if (type.IsClass && type.Assembly == typeof(AbstractHComponent).Assembly && !typeof(Component).IsAssignableFrom(type))
            {
                var group = Activator.CreateInstance(type);
                foreach (var field in type.GetFields())
                    field.SetValue(group, Widget(parent, name + field.Name, field.FieldType));
                return group;
            }
            // Value types, strings and other classes get no widget and are left null.
            if (!typeof(Component).IsAssignableFrom(type))
                return null;
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // A Transform is a bare child used as a pivot.
            if (type == typeof(Transform))
                return go.transform;
            var widget = go.AddComponent(type);
            // An image starts dark, a lamp off, as the panels' prefabs have it: the handlers light the lamps that they show
            if (widget is Image image && !Pictures.Contains(name))
                image.color = new Color(1f, 1f, 1f, 0f);
            // Only sliders under an RPM slider descriptor get 2200; every other slider keeps
            // Unity's default maximum of 1.
            if (widget is Slider slider && parent.GetComponent<HDES_PI_RPMSlider>() != null)
                slider.maxValue = 2200f;
            return widget;
        }

        public class Log : MonoBehaviour
        {
            /// <summary>
            /// The last whole second that was logged. It starts at 0, so the first log comes once
            /// Time.time reaches 1.
            /// </summary>
            int second;

            void Update()
            {
                if (Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                var panels = GetComponentsInChildren<AbstractHComponentDescriptor>()
                    .Select(d => d.name + " " + string.Join(" ", Widgets(d).Select(f => Read(f.Name, f.GetValue(d))).Where(s => s != null)));
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "HUD at {0:F0} s: ", Time.time) + string.Join("; ", panels));
            }

            static string Read(string name, object widget)
            {
                switch (widget)
                {
                    // The monospace tags are stripped so that the log shows the plain text.
                    case TMP_Text text: return string.IsNullOrEmpty(text.text) ? null : name + " '" + text.text.Replace("<mspace=0.47em>", "").Replace("</mspace>", "") + "'";
                    case Text text: return string.IsNullOrEmpty(text.text) ? null : name + " '" + text.text + "'";
                    case Slider slider: return string.Format(CultureInfo.InvariantCulture, "{0} {1:0.##}", name, slider.value);
                    // Only visible images are logged, and Moved adds their position and angle.
                    case Image image: return image.color.a > 0f ? name + Moved(image.rectTransform) : null;
                    case AbstractHComponentDescriptor.Bar bar when bar.BarComponents != null:
                        return name + " " + bar.BarComponents.Count(i => i.color.a > 0f) + "/" + bar.BarComponents.Length;
                    case AbstractHComponentDescriptor.Needle needle when needle.Pivot != null:
                        // DeltaAngle folds the angle into ±180 degrees; for example, a local z of
                        // 240 logs as -120.
                        return string.Format(CultureInfo.InvariantCulture, "{0} {1:F0} deg", name, Mathf.DeltaAngle(0f, needle.Pivot.localEulerAngles.z));
                    case Transform pivot when name.IndexOf("needle", StringComparison.OrdinalIgnoreCase) >= 0:
                        return string.Format(CultureInfo.InvariantCulture, "{0} {1:F0} deg", name, Mathf.DeltaAngle(0f, pivot.localEulerAngles.z));
                    // An array lists only its shown entries. If none are shown, NullIfEmpty turns
                    // the empty string into null and the whole array is left out.
                    case Array array: return string.Join(" ", array.Cast<object>().Select((w, i) => Read(name + i, w)).Where(s => s != null)).NullIfEmpty();
                    default: return null;
                }
            }
        }

        // An image that a panel moves (a servo's lever) or turns (a machine's arm)
        static string Moved(RectTransform rect) =>
            (rect.anchoredPosition == Vector2.zero ? "" : string.Format(CultureInfo.InvariantCulture, " ({0:F0}, {1:F0})", rect.anchoredPosition.x, rect.anchoredPosition.y)) +
            (Mathf.Abs(Mathf.DeltaAngle(0f, rect.localEulerAngles.z)) < 0.05f ? "" : string.Format(CultureInfo.InvariantCulture, " {0:F1} deg", Mathf.DeltaAngle(0f, rect.localEulerAngles.z)));

        /// <summary>
        /// Lets the array case drop an array that has nothing shown.
        /// </summary>
        static string NullIfEmpty(this string s) => s.Length == 0 ? null : s;
    }
}
