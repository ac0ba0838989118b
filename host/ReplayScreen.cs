// The Replay mode's screen, which the simulator FSM's Exercise state shows over the machine's in the Replay mode: the
// instructor's telemetry panel (HCOM_PI_Telemetry) and dashboard (HCOM_PI_Telemetry_Dashboard), which put in their
// places the telemetry panel and the dashboard panel of the HUD data of the recording's machine (the replay's file
// manager reads the recorded session): for the dumper, its pedals' and its rpm panels, which read the replayed telemetry.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.HUD.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace Host
{
    public static class ReplayScreen
    {
        public const string Screen = "HUD/Replay";
        public const string DumperDashboard = "HUD/" + Vehicles.Machine + "/Dashboard";
        public const string DumperTelemetry = "HUD/" + Vehicles.Machine + "/Telemetry";

        public static void Register(System.Func<string, GameObject> prefab, List<ScreenReference> screens)
        {
            screens.Add(new ScreenReference { id = Screen, prefabPath = new[] { Screen } });
            Hud.RegisterScreen(Screen, screen =>
            {
                var telemetry = new GameObject("Telemetry");
                telemetry.transform.SetParent(screen.transform, false);
                var canvas = Screens.Child<CanvasGroup>(telemetry, "CanvasGroup");
                Screens.Child<RectTransform>(canvas.gameObject, "Placeholder");
                telemetry.AddComponent<HDES_PI_Telemetry>().CanvasGroup = canvas;
                telemetry.AddComponent<HCOM_PI_Telemetry>();
                var go = new GameObject("TelemetryDashboard");
                go.transform.SetParent(screen.transform, false);
                go.AddComponent<HDES_PI_Telemetry>().CanvasGroup = Screens.Child<CanvasGroup>(go, "CanvasGroup");
                go.AddComponent<HCOM_PI_Telemetry_Dashboard>();
                // The replay's controls: its slider rewinds, its buttons play and pause
                Hud.Panel<HDES_Replay, HCOM_Replay>(screen, "ReplayControls");
                screen.transform.Find("ReplayControls/slider").gameObject.AddComponent<UnityEngine.UI.Slider>();
            });
            var dashboard = prefab(DumperDashboard);
            Hud.Panel<HDES_PI_RPMSlider, HCOM_PI_RPMSlider>(dashboard, "RPM");
            Resources.Register(DumperDashboard, dashboard);
            var pedals = prefab(DumperTelemetry);
            pedals.AddComponent<RectTransform>();
            Hud.Panel<HDES_PI_Minesim_Pedals, HCOM_PI_Minesim_Pedals>(pedals, "Pedals");
            Resources.Register(DumperTelemetry, pedals);
            var hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
            hudData.telemetryPanel = pedals;
            hudData.Panels[HUDVehicleData.PanelType.DASHBOARD] = new HUDVehicleData.PanelData { Panel = dashboard };
            // Every machine of the database shows those panels in its replay
            foreach (var machine in Resources.Load<GameObject>("VehicleDatabase").GetComponent<VehicleFactory.VehiclePiecesCollection>().MotorVehicles)
                Resources.Register(VehicleDatabase.UserVehicleHelper.HudDataFolder + machine.name, hudData);
        }

        public class Show : FsmStateAction
        {
            [Inject]
            DiContainer container;

            public override void OnEnter()
            {
                if (container.TryResolve<ISimulatorModes>()?.IsReplayMode() == true)
                {
                    Debug.Log("Simulator FSM: " + State.Name + " shows the screen " + Screen);
                    container.Resolve<GUIService>().ShowScreen(Screen, null);
                }
                Finish();
            }
        }
    }
}
