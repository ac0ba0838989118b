// The HUD prefabs of the machines, built in code: each machine's screen holds the panels written for it (a descriptor
// with the component that reads it), by the machine's key in the vehicle database. A machine kind adds its line here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.Services.Telemetry;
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
            { Vehicles.CraneTruck, Truck },
            { Vehicles.Mixer, Truck },
            { Vehicles.Pickup, Truck },
            { Vehicles.Motorcycle, Motorcycle },
            { Vehicles.Excavator, Excavator },
            { Vehicles.RoadWheelsExcavator, Excavator },
            { Vehicles.WheelLoader, WheelLoader },
            { Vehicles.Dozer, Dozer },
            { Vehicles.Bulldozer, Dozer },
            { Vehicles.SkidSteer, SkidSteer },
            { Vehicles.Grader, Grader },
            { Vehicles.LowProfile, LowProfile },
            { Vehicles.MiningTruck, MiningTruck },
            { Vehicles.Backhoe, Backhoe },
            { Vehicles.MiningShovel, Machinery },
            { Vehicles.HaulerEH5000, Machinery },
        };

        // The machinery's telemetry (the mining and construction machines): their panels read the engine's state from
        // MotorStatus and the key from Key1On, as their telemetry filter leaves EngineRunning out
        static readonly string[] MachineryTelemetry =
        {
            Vehicles.Machine, Vehicles.Excavator, Vehicles.RoadWheelsExcavator, Vehicles.WheelLoader, Vehicles.Dozer, Vehicles.Bulldozer,
            Vehicles.SkidSteer, Vehicles.Grader, Vehicles.LowProfile, Vehicles.MiningTruck, Vehicles.Backhoe,
        };

        public static void TelemetryFilters()
        {
            var ids = typeof(TelemetryId).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(TelemetryId))
                .Select(f => ((TelemetryId)f.GetValue(null)).Id).Where(id => id != TelemetryId.EngineRunning.Id).ToList();
            foreach (var machine in MachineryTelemetry)
            {
                var filter = ScriptableObject.CreateInstance<TelemetryFilter>();
                filter.idsToAdd = ids;
                Resources.Register(VehicleDatabase.UserVehicleHelper.TelemetryFolder + machine, filter);
            }
        }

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

        // The road vehicles' dashboard: speedometer, speed and gear figures, the lights' indicators (the Scania's rear
        // camera's panel joins its screen in host/RearCamera.cs)
        static void Truck(GameObject go)
        {
            Hud.Panel<HDES_Speedometer, HCOM_PI_SpeedometerHandler>(go, "Speedometer");
            Hud.Panel<HDES_IG_BasicDashboard, HCOM_PI_BasicDashboard>(go, "Dashboard");
            Hud.Panel<HDES_TP_Lights, HCOM_LightsHandler>(go, "Lights");
        }

        static void Motorcycle(GameObject go)
        {
            Hud.Panel<HDES_Speedometer, HCOM_PI_SpeedometerHandler>(go, "Speedometer");
            Hud.Panel<HDES_GP_SpeedNumbers, HCOM_PI_SpeedNumbers>(go, "SpeedNumbers");
            Hud.Panel<HDES_TP_Lights, HCOM_PI_LightsHandler>(go, "Lights");
        }

        // The machinery's failures and hand accelerator, read from the data bus (the failures' handler reads no caution,
        // transmission oil pressure nor hydraulic failure lamp: they are left out)
        static void Machinery(GameObject go)
        {
            Hud.Panel<HDES_MachineryFailures, HCOM_MachineryFailuresHandler>(go, "Failures", "Caution", "TransmissionOilPressure", "HydraulicFailure");
            Hud.Panel<HDES_MachineryHandAccelerator, HCOM_MachineryHandAcceleratorHandler>(go, "HandAccelerator");
        }

        static void Excavator(GameObject go)
        {
            Hud.Panel<HDES_PI_Excavator_CabShovelRot, HCOM_PI_Excavator_CabShovelRot>(go, "CabShovelRotation");
            Hud.Panel<HDES_PI_Excavator_Controls, HCOM_PI_Excavator_Controls>(go, "Controls");
            Hud.Panel<HDES_PI_Excavator_EngineTemp, HCOM_PI_Excavator_EngineTemp>(go, "EngineTemperature");
            Hud.Panel<HDES_PI_Excavator_VehiclePanel, HCOM_PI_Excavator_VehiclePanel>(go, "VehiclePanel");
            Machinery(go);
        }

        static void WheelLoader(GameObject go)
        {
            Hud.Panel<HDES_PI_Shovel_DriveTrainGear, HCOM_PI_Shovel_DriveTrainGear>(go, "DriveTrainGear");
            Hud.Panel<HDES_PI_Shovel_SteeringServos, HCOM_PI_Shovel_SteeringServos>(go, "SteeringServos");
            Hud.Panel<HDES_PI_Shovel_HydraulicOilTemp, HCOM_PI_Shovel_HydraulicOilTemp>(go, "HydraulicOilTemperature");
            Hud.Panel<HDES_PI_Shovel_DefLiquidLevel, HCOM_PI_Shovel_DefLiquidLevel>(go, "DefLiquidLevel");
            Hud.Panel<HDES_PI_Shovel_DisplayPanelIcons, HCOM_PI_Shovel_DisplayPanelIcons>(go, "DisplayPanelIcons");
            Machinery(go);
        }

        static void Dozer(GameObject go)
        {
            Hud.Panel<HDES_PI_CATD6_DisplayPanel, HCOM_PI_CATD6_DisplayPanel>(go, "DisplayPanel");
            Hud.Panel<HDES_PI_CATD6_MachineImage, HCOM_PI_CATD6_MachineImage>(go, "MachineImage");
            Hud.Panel<HDES_PI_CATD6_Servos, HCOM_PI_CATD6_Servos>(go, "Servos");
            Machinery(go);
        }

        static void SkidSteer(GameObject go)
        {
            Hud.Panel<HDES_PI_246_FunctionalInfo, HCOM_PI_246_FunctionalInfo>(go, "FunctionalInfo");
            Hud.Panel<HDES_PI_246_ServosAccelerator, HCOM_PI_246_ServosAccelerator>(go, "ServosAccelerator");
            Hud.Panel<HDES_PI_246_VehiclePanel, HCOM_PI_246_VehiclePanel>(go, "VehiclePanel");
        }

        static void Grader(GameObject go)
        {
            Hud.Panel<HDES_PI_140_Icons, HCOM_PI_140_Icons>(go, "Icons");
            Hud.Panel<HDES_PI_140_MachineImage, HCOM_PI_140_MachineImage>(go, "MachineImage");
            Hud.Panel<HDES_PI_140_Servos, HCOM_PI_140_Servos>(go, "Servos");
            Hud.Panel<HDES_PI_140_ArticulationPositionNorm, HCOM_PI_140_ArticulationPositionNorm>(go, "Articulation");
            Machinery(go);
        }

        static void LowProfile(GameObject go)
        {
            Hud.Panel<HDES_PI_2900_Servos, HCOM_PI_2900_Servos>(go, "Servos");
            Machinery(go);
        }

        static void MiningTruck(GameObject go)
        {
            Hud.Panel<HDES_PI_798_DisplayScreen, HCOM_PI_798_DisplayScreen>(go, "DisplayScreen");
            Hud.Panel<HDES_PI_RPMSlider, HCOM_PI_RPMSlider>(go, "RPM");
            Hud.Panel<HDES_PI_Minesim_Pedals, HCOM_PI_Minesim_Pedals>(go, "Pedals");
            Hud.Panel<HDES_PI_Minesim_FuelDefLiquidSliders, HCOM_PI_Minesim_FuelDefLiquidSliders>(go, "Fuel");
        }

        static void Backhoe(GameObject go)
        {
            Hud.Panel<HDES_PI_428_DriveTrainGear, HCOM_PI_428_DriveTrainGear>(go, "DriveTrainGear");
            Hud.Panel<HDES_PI_428_BackhoeMode, HCOM_PI_428_BackhoeMode>(go, "BackhoeMode");
            Hud.Panel<HDES_PI_428_Controls, HCOM_PI_428_Controls>(go, "Controls");
            Hud.Panel<HDES_PI_428_Cycles, HCOM_PI_428_Cycles>(go, "Cycles");
            Machinery(go);
        }
    }
}
