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
        public const string DumperScreen = "HUD/CAT_775G/Panels";
        public const string ForkliftScreen = "HUD/Toyota8FG_AGX/Panels";

        static Func<string, GameObject> newPrefab;

        public static void Register(Func<string, GameObject> prefab)
        {
            newPrefab = prefab;
            RegisterScreen(DumperScreen, DumperPanels);
            // The forklift's screen: the Jungheinrich forklifts' indicators (parking brake, turtle mode, dead man, ...)
            // (an internal class of the program's assembly, that a prefab names as any other script)
            RegisterScreen(ForkliftScreen, go => Panel<HDES_JungLSP_Indicators>(go, "Indicators", typeof(AbstractHComponent).Assembly.GetType("TellaDor.HUD.HCOM_JungLSP_Indicators")));
            foreach (var popup in Enum.GetNames(typeof(EDefaultPopupPrefabs)))
                Resources.Register(popup, Popup(prefab(popup)));

            var service = prefab(HUDInstaller.GUIServicePrefab);
            var gui = service.AddComponent<GUIService>();
            Vehicles.SetField(gui, "screens", new List<ScreenReference>
            {
                new ScreenReference { id = Vehicles.Machine, prefabPath = new[] { DumperScreen } },
                new ScreenReference { id = Vehicles.Forklift, prefabPath = new[] { ForkliftScreen } },
            });
            Vehicles.SetField(gui, "monitors", new List<HUDMonitor> { new HUDMonitor() });
            Resources.Register(HUDInstaller.GUIServicePrefab, service);
        }

        public static void Install(GameObject go, SceneContext context)
        {
            context.Installers.Add(go.AddComponent<HUDInstaller>());
        }

        public static void RegisterScreen(string path, Action<GameObject> panels)
        {
            var go = newPrefab(path);
            go.AddComponent<HScreen>();
            go.AddComponent<Log>();
            panels(go);
            Resources.Register(path, go);
        }

        // The dumper's panels, read from the telemetry (PI) and the data bus. The display screen's clock is left out of
        // its descriptor: the panel goes without it, as its code allows.
        static void DumperPanels(GameObject go)
        {
            Panel<HDES_PI_RPMSlider, HCOM_PI_RPMSlider>(go, "RPM");
            Panel<HDES_PI_DP_DisplayScreen, HCOM_PI_DP_DisplayScreen>(go, "DisplayScreen", "hourText");
            Panel<HDES_PI_DP_DriveTrainGear, HCOM_PI_DP_DriveTrainGear>(go, "DriveTrainGear");
            Panel<HDES_PI_DP_TransmTemp, HCOM_PI_DP_TransmTemp>(go, "TransmissionTemperature");
            Panel<HDES_PI_DP_BrakeOilTempNeedle, HCOM_PI_DP_BrakeOilTempNeedle>(go, "BrakeOilTemperature");
            Panel<HDES_PI_Minesim_Pedals, HCOM_PI_Minesim_Pedals>(go, "Pedals");
            Panel<HDES_PI_Minesim_FuelDefLiquidSliders, HCOM_PI_Minesim_FuelDefLiquidSliders>(go, "Fuel");
            Panel<HDES_PI_DP_PerformanceInfo, HCOM_PI_DP_PerformanceInfo>(go, "DumpBody");
            Panel<HDES_PI_DP_Breakdowns, HCOM_PI_DP_Breakdowns>(go, "Breakdowns");
            Panel<HDES_DP_Failures, DPFailuresHandler>(go, "Indicators");
            Cameras.PivotLabel(go);
        }

        // A popup: its title and message, over the screens, and its buttons, which answer with their signals.
        static GameObject Popup(GameObject go)
        {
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

        static void Panel<TDescriptor>(GameObject screen, string name, Type component, params string[] lacking)
            where TDescriptor : AbstractHComponentDescriptor
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform, false);
            Fill(go, go.AddComponent<TDescriptor>(), lacking);
            go.AddComponent(component);
        }

        static void Fill(GameObject go, AbstractHComponentDescriptor descriptor, params string[] lacking)
        {
            foreach (var field in Widgets(descriptor).Where(f => !lacking.Contains(f.Name)))
                field.SetValue(descriptor, Widget(go, field.Name, field.FieldType));
        }

        static IEnumerable<FieldInfo> Widgets(AbstractHComponentDescriptor descriptor) =>
            descriptor.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.DeclaringType != typeof(AbstractHComponentDescriptor));

        // Images, texts and sliders are widgets of their own; a needle turns a pivot between 120 and -120 degrees for
        // values 0 to 1; an array holds six widgets. The rpm slider goes up to the engine's 2200 rpm.
        static object Widget(GameObject parent, string name, Type type)
        {
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), 6);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Widget(parent, name + i, type.GetElementType()), i);
                return array;
            }
            if (type == typeof(AbstractHComponentDescriptor.Needle))
                return new AbstractHComponentDescriptor.Needle
                {
                    Pivot = (Transform)Widget(parent, name, typeof(Transform)),
                    MinValue = 0, MaxValue = 1, MinValueRotation = 120f, MaxValueRotation = -120f
                };
            if (!typeof(Component).IsAssignableFrom(type))
                return null;
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            if (type == typeof(Transform))
                return go.transform;
            var widget = go.AddComponent(type);
            if (widget is Slider slider && name == "rpmSlider")
                slider.maxValue = 2200f;
            return widget;
        }

        public class Log : MonoBehaviour
        {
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
                    case TMP_Text text: return string.IsNullOrEmpty(text.text) ? null : name + " '" + text.text.Replace("<mspace=0.47em>", "").Replace("</mspace>", "") + "'";
                    case Text text: return string.IsNullOrEmpty(text.text) ? null : name + " '" + text.text + "'";
                    case Slider slider: return string.Format(CultureInfo.InvariantCulture, "{0} {1:0.##}", name, slider.value);
                    case Image image: return image.color.a > 0f ? name : null;
                    case AbstractHComponentDescriptor.Needle needle when needle.Pivot != null:
                        return string.Format(CultureInfo.InvariantCulture, "{0} {1:F0} deg", name, Mathf.DeltaAngle(0f, needle.Pivot.localEulerAngles.z));
                    case Array array: return string.Join(" ", array.Cast<object>().Select((w, i) => Read(name + i, w)).Where(s => s != null)).NullIfEmpty();
                    default: return null;
                }
            }
        }

        static string NullIfEmpty(this string s) => s.Length == 0 ? null : s;
    }
}
