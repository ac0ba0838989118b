/*
 * Builds a vehicle-specific telemetry panel inside the descriptor's canvas group. Outside replay,
 * it waits for the vehicle service to be ready and for a remote vehicle to exist; in replay, it
 * waits for the replay session info. Both paths fill _hudVehicleData and then call LoadPanel.
 * LoadPanel runs at most once: it hands the vehicle data to the global telemetry service, replaces
 * the first child of the canvas with a freshly instantiated panel prefab, and loads descriptors
 * into it. Subclasses override LoadPanel to build a different panel.
 */
using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Telemetry : AbstractHComponent
    {
        protected HDES_PI_Telemetry telemetryDescriptor;
        [Inject]
        protected IContextService _contextService;
        [Inject]
        protected IVehicleService _vehicleService;
        [Inject]
        protected ISimulatorModes _simulatorModes;
        [Inject]
        protected IGlobalTelemetryService _globalTelemetryService;
        [Inject]
        private IVehicleDatabaseService _vehicleDb;
        [Inject]
        private ReplayFileManager _replayFile;

        /// <summary>
        /// Set once LoadPanel passes its guard, so a second readiness callback cannot build the
        /// panel twice.
        /// </summary>
        protected bool _loaded = false;
        protected HUDVehicleData _hudVehicleData;

        /// <summary>
        /// Each callback registered here unsubscribes itself when it fires, so it runs once. In
        /// replay, the vehicle comes from the session's menu key; if the database has no entry for
        /// it, _hudVehicleData stays null and LoadPanel returns early.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            this.telemetryDescriptor = (HDES_PI_Telemetry)descriptor;

            if (_simulatorModes.Mode != Mode.Replay)
            {
                if (_vehicleService.IsServiceReady)
                {
                    LoadPanels();
                }
                else
                {
                    _vehicleService.OnServiceReady += OnVehicleServiceReady;
                }
            }
            else
            {
                if (ObjectUtil.IsNull(_replayFile.Session))
                {
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                }
                else
                {
                    _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;

                    LoadPanel();
                }
            }
        }

        public override void ShowComponent(object screenData) { }

        private void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;

            LoadPanels();
        }

        /// <summary>
        /// When no remote vehicle exists yet, this defers to OnRemoteVehicle, which repeats the
        /// same steps.
        /// </summary>
        private void LoadPanels()
        {
            if (_vehicleService.RemoteMotorVehicle == null)
            {
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
                return;
            }

            _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;

            LoadPanel();
        }

        private void OnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;

            _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;

            LoadPanel();
        }

        private void OnSessionInfoLoaded()
        {
            _replayFile.OnSessionInfoLoaded -= OnSessionInfoLoaded;

            _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;

            LoadPanel();
        }

        /// <summary>
        /// Returns early when, in replay, the telemetry file is missing or the vehicle data is
        /// null; when the panel is already loaded; when both the vehicle service and the data are
        /// null; when there is no telemetry service; or when this component is disabled. Outside
        /// replay, the data is re-read from RemoteStaticInfo after the guard.
        /// </summary>
        protected virtual void LoadPanel()
        {
            if ((_simulatorModes.Mode == Mode.Replay && !ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath"))) ||
                _loaded ||
                (ObjectUtil.IsNull(_vehicleService) && ObjectUtil.IsNull(_hudVehicleData)) ||
                (_simulatorModes.Mode == Mode.Replay && ObjectUtil.IsNull(_hudVehicleData)) ||
                ObjectUtil.IsNull(_globalTelemetryService) ||
                !enabled)
            {
                return;
            }

            _loaded = true;

            if (_simulatorModes.Mode != Mode.Replay)
            {
                _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;
            }

            (_globalTelemetryService as GlobalTelemetryService).VehicleInfo = _hudVehicleData;

            //We need to remove temporal panel
            GameObject.DestroyImmediate(telemetryDescriptor.CanvasGroup.transform.GetChild(0).gameObject);

            GameObject telemetryPanel = _hudVehicleData.telemetryPanel;

            // Instantiates through the injection container by the prefab's name as a resource, so
            // the panel's prefab must be loadable by that name.
            GameObject cloned = _container.InstantiatePrefabResource(telemetryPanel.name);
            
            RectTransform cloneRectTransform = cloned.GetComponent<RectTransform>();

            // Stretches the clone to fill its parent with zero offsets, unit scale and no position
            // offset.
            cloneRectTransform.anchorMax = Vector2.one;
            cloneRectTransform.anchorMin = Vector2.zero;
            cloneRectTransform.sizeDelta = Vector2.zero;
            cloneRectTransform.localPosition = Vector3.zero;
            cloneRectTransform.localScale = Vector3.one;
            cloneRectTransform.anchoredPosition = Vector2.zero;
            
            // Passing false keeps the local values just set, rather than preserving the clone's
            // world position.
            cloned.transform.SetParent(telemetryDescriptor.CanvasGroup.transform, false);

            LoadDescriptorsToComponents(cloned);
        }
    }
}
