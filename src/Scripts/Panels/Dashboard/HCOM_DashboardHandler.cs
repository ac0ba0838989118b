/*
 * Abstract dashboard base that leaves indicator drawing to a DashboardHandler. It stores ignition,
 * engine and light changes and passes them on as one CheckState call with engine running, key
 * state and whether any light is on. Subclasses must assign _dashboardHandler before setting
 * Initialized, because the setter replays an engine event that reaches CheckState.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class HCOM_DashboardHandler : GenericPanelHandler
    {
        [Inject] protected TellaDor.Services.IDriverTargetService _driverTargetService;
        protected DashboardHandler _dashboardHandler;
        protected VehicleDatabase.UserVehicleHelper userVehicleHelper;
        protected bool _isAnyLight;
        
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            userVehicleHelper = hpq.StaticInfo;
            SubscribeToBus();
        }

        protected virtual void OnDestroy()
        {
            UnsubscribeToBus();
            _dashboardHandler.OnDestroy();
            Close();
        }

        /// <summary>
        /// Only the three light keys are subscribed here; the base method, which subscribes
        /// ignition and engine, is not called.
        /// </summary>
        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, OnValueLights);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnValueLights);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, OnValueLights);
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnValueLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnValueLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, OnValueLights);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool) dataBusObject.Value;
            // Before initialization the state is only recorded, so the first CheckState after
            // Initialized is set sees current values.
            if (!Initialized)
            {
                return;
            }

            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int) dataBusObject.Value;
            if (!Initialized)
            {
                return;
            }

            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }

        private void OnValueLights(DataBusObject obj)
        {
            // Recomputed even before initialization, so the cached light flag is current when
            // CheckState first runs.
            _isAnyLight = IsAnyLightOn();
            if (!Initialized)
            {
                return;
            }
            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }
    }
}
