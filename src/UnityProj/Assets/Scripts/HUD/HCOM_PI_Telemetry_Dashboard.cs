/*
 * Replaces the base telemetry panel with the vehicle's dashboard panel. It keeps the base class's
 * loading flow and only changes what LoadPanel builds.
 */
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Telemetry_Dashboard : HCOM_PI_Telemetry
    {

        /// <summary>
        /// This guard leaves out the base checks on the telemetry service and on enabled. The body
        /// also keeps the existing canvas children and uses _hudVehicleData as already set, without
        /// re-reading it.
        /// </summary>
        protected override void LoadPanel()
        {
            if ((_simulatorModes.Mode == Mode.Replay && !ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath"))) ||
                _loaded ||
               (ObjectUtil.IsNull(_vehicleService) && ObjectUtil.IsNull(_hudVehicleData)) ||
               (_simulatorModes.Mode == Mode.Replay && ObjectUtil.IsNull(_hudVehicleData)))
            {
                return;
            }

            _loaded = true;
            
            (_globalTelemetryService as GlobalTelemetryService).VehicleInfo = _hudVehicleData;

            // The vehicle's panel table must contain a DASHBOARD entry; the prefab is instantiated
            // by that panel's name.
            GameObject telemetryPanel = _container.InstantiatePrefabResource(_hudVehicleData.Panels[HUDVehicleData.PanelType.DASHBOARD].Panel.name);

            if (telemetryDescriptor.RepositionDashboard)
            {
                RectTransform cloneRectTransform = telemetryPanel.GetComponent<RectTransform>();

                // Centres the panel with point anchors, shrinks it to 0.45 scale, and then zeroes
                // anchoredPosition. That final step overrides the -100 local position that was set
                // just before it.
                cloneRectTransform.anchorMax = new Vector2(0.50f, 0.50f);
                cloneRectTransform.anchorMin = new Vector2(0.50f, 0.50f);
                cloneRectTransform.sizeDelta = new Vector2(0.50f, 0.50f);
                cloneRectTransform.localPosition = new Vector3(0, -100, 0);
                cloneRectTransform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
                cloneRectTransform.anchoredPosition = Vector2.zero;
            }
            
            telemetryPanel.transform.SetParent(telemetryDescriptor.CanvasGroup.transform, false);

            LoadDescriptorsToComponents(telemetryPanel);
        }
    }
}
