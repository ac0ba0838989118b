/*
 * Base for single-needle dashboard gauges. A subclass supplies the settings and the descriptor,
 * and one of the two InitializeComponent overloads picks the data source, data bus or telemetry,
 * along with the matching mode. CheckState registers the needle once power is on. When power goes
 * off, it unregisters the needle and parks it at its minimum rotation. It also recolors the value
 * labels for day or night.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public abstract class DashboardHandler
    {
        protected HDES_Dashboard _dashboardDescriptor;
        protected VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        protected DashboardSettings _dashboardSettings;
        protected DriverTargetService.TargetKey _targetKey;
        protected IDriverTargetService _driverTargetService;
        protected ICoroutineService _coroutineService;
        protected NeedleHandler _needleHandler;
        protected float _valueMax;

        private Mode _simMode;
        private AbstractHComponentDescriptor.Needle _needle;
        private bool _needleRegistered;

        /// <summary>
        /// Both overloads read settings right after building the NeedleHandler, so
        /// _dashboardSettings must be assigned before either is called.
        /// </summary>
        public virtual void InitializeComponent(IDataBusService dataBusService, ICoroutineService coroutineService, IDriverTargetService driverTargetService)
        {
            _needleHandler = new NeedleHandler(5.0f, dataBusService, coroutineService);
            _coroutineService = coroutineService;
            _driverTargetService = driverTargetService;
            _simMode = Mode.FORCE_FEEDBACK;
            GetSerializedSetting();
        }

        public virtual void InitializeComponent(ITelemetryService telemetryService, ICoroutineService coroutineService)
        {
            _needleHandler = new NeedleHandler(5.0f, telemetryService, coroutineService);
            _coroutineService = coroutineService;
            _simMode = Mode.Instructor;
            GetSerializedSetting();
        }

        public virtual void GetSerializedSetting()
        {
            _valueMax = _dashboardSettings.ValueMax;
        }

        protected abstract void OverwriteAndRegisterNeedle(AbstractHComponentDescriptor.Needle needle, Mode simMode);

        public void CheckState(bool isEngineRunning, int keyState, bool isAnyLight)
        {
            // A keyState of 0 or more counts as powered even while the engine is off.
            if (isEngineRunning || keyState >= 0)
            {
                if (!_needleRegistered && _dashboardDescriptor._needleTransform != null)
                {
                    // MaxValue is truncated to an int, so a _valueMax of 179.9 gives 179.
                    _needle = new AbstractHComponentDescriptor.Needle
                    {
                        Pivot = _dashboardDescriptor._needleTransform,
                        MinValue = _dashboardSettings.ValueMin,
                        MaxValue = (int) _valueMax,
                        MinValueRotation = _dashboardSettings.MinValueRotation,
                        MaxValueRotation = _dashboardSettings.MaxValueRotation
                    };
                    OverwriteAndRegisterNeedle(_needle, _simMode);
                    // This flag makes registration happen once per power-on rather than on every
                    // call.
                    _needleRegistered = true;
                }
            }
            else if (_needleRegistered)
            {
                _needleHandler.UnRegisterNeedle();
                _needleRegistered = false;
                // Sets the pivot to its minimum rotation, so the needle rests at the start of its
                // scale while off.
                _needleHandler.SetRotation(_needle.Pivot, _needle.MinValueRotation);
            }

            if (_dashboardDescriptor._changeDaytimeColor && _dashboardDescriptor._valueLabelTemplateTransform != null)
            {
                // Passing true includes inactive labels, so hidden labels already have the right
                // color when they appear.
                foreach (Text label in _dashboardDescriptor._valueLabelTemplateTransform.GetComponentsInChildren<Text>(true))
                {
                    label.color = isAnyLight ? _dashboardDescriptor._labelColorNight : _dashboardDescriptor._labelColorDay;
                }
            }
        }

        public virtual void OnDestroy()
        {
            // Null-conditional, because InitializeComponent may never have run.
            _needleHandler?.Close();
        }
    }
}
