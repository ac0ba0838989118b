// The HUD prefabs of the machines, built in code: each machine's screen holds the panels written for it (a descriptor
// with the component that reads it), by the machine's key in the vehicle database. A machine kind adds its line here.
using System;
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;

namespace Host
{
    public static class HudScreens
    {
        public static readonly Dictionary<string, Action<GameObject>> Panels = new Dictionary<string, Action<GameObject>>
        {
            { Vehicles.Machine, Dumper },
            { Vehicles.Forklift, Forklift },
            { Vehicles.Truck, Truck },
        };

        // The dumper's panels, read from the telemetry (PI) and the data bus. The display screen's clock is left out of
        // its descriptor: the panel goes without it, as its code allows.
        static void Dumper(GameObject go)
        {
            Hud.Panel<HDES_PI_RPMSlider, HCOM_PI_RPMSlider>(go, "RPM");
            Hud.Panel<HDES_PI_DP_DisplayScreen, HCOM_PI_DP_DisplayScreen>(go, "DisplayScreen", "hourText");
            Hud.Panel<HDES_PI_DP_DriveTrainGear, HCOM_PI_DP_DriveTrainGear>(go, "DriveTrainGear");
            Hud.Panel<HDES_PI_DP_TransmTemp, HCOM_PI_DP_TransmTemp>(go, "TransmissionTemperature");
            Hud.Panel<HDES_PI_DP_BrakeOilTempNeedle, HCOM_PI_DP_BrakeOilTempNeedle>(go, "BrakeOilTemperature");
            Hud.Panel<HDES_PI_Minesim_Pedals, HCOM_PI_Minesim_Pedals>(go, "Pedals");
            Hud.Panel<HDES_PI_Minesim_FuelDefLiquidSliders, HCOM_PI_Minesim_FuelDefLiquidSliders>(go, "Fuel");
            Hud.Panel<HDES_PI_DP_PerformanceInfo, HCOM_PI_DP_PerformanceInfo>(go, "DumpBody");
            Hud.Panel<HDES_PI_DP_Breakdowns, HCOM_PI_DP_Breakdowns>(go, "Breakdowns");
            Hud.Panel<HDES_DP_Failures, DPFailuresHandler>(go, "Indicators");
            Hud.Panel<HDES_PI_DP_SteeringRetarder, HCOM_PI_DP_SteeringRetarder>(go, "SteeringRetarder");
            Hud.Panel<HDES_PI_DP_OtherElements, HCOM_PI_DP_OtherElements>(go, "OtherElements");
            Hud.Panel<HDES_PI_DP_Cycles, HCOM_PI_DP_Cycles>(go, "Cycles");
            Hud.Panel<HDES_PI_MineSim_MainValues, HCOM_PI_MineSim_MainValues>(go, "MainValues");
            Hud.Panel<HDES_PI_MinesimEngineTempNorm, HCOM_PI_MinesimEngineTempNorm>(go, "EngineTemperature");
            Hud.Panel<HDES_PI_Minesim_Cycles, HCOM_PI_Minesim_Cycles>(go, "MinesimCycles");
            Cameras.PivotLabel(go);
        }

        // The forklift's screen: the Jungheinrich forklifts' indicators (parking brake, turtle mode, dead man, ...)
        // (an internal class of the program's assembly, that a prefab names as any other script) and its forks' info
        static void Forklift(GameObject go)
        {
            Hud.Panel<HDES_JungLSP_Indicators>(go, "Indicators", typeof(AbstractHComponent).Assembly.GetType("TellaDor.HUD.HCOM_JungLSP_Indicators"));
            Hud.Panel<HDES_JungLSP_ForkInfo, HCOM_JungLSP_ForkInfo>(go, "ForkInfo");
        }

        // The truck's screen: its rear camera's panel (host/RearCamera.cs)
        static void Truck(GameObject go)
        {
        }
    }
}
