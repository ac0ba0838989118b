/*
 * Switches between the shovel-cycles and excavator-cycles panels according to the backhoe mode
 * telemetry. Initialization waits for the vehicle service to supply its static info, and both
 * panels are hidden at that point. After that, each frame tracks Key1On, BackhoeMode and
 * MotorStatus. A mode change is shown only while both the key and the motor are on. Turning the
 * key on reapplies the current mode, and turning it off calls SetInitialValues.
 */
using DG.Tweening;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using VehicleDatabase;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_428_BackhoeMode : GenericPanelHandlerPI
    {
        #region Fields

        [Inject]
        private IVehicleService _vehicleService;

        private HDES_PI_428_BackhoeMode _descriptor;
        private UserVehicleHelper _userVehicleHelper;
        /// <summary>
        /// This starts at -1 so the first BackhoeMode reading always counts as a change.
        /// </summary>
        private float _excavatorModeOn = -1;
        private float _key1On = 0;
        private float _motorStatus = 0;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Readiness depends on the vehicle service, not on telemetry. Initialized is set only in
        /// SetUserVehicleHelper.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_428_BackhoeMode)descriptor;

            base.InitializeComponent(screen, descriptor);

            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;

                SetUserVehicleHelper();
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;

            _userVehicleHelper = _vehicleService.RemoteStaticInfo;

            SetUserVehicleHelper();
        }

        private void SetUserVehicleHelper()
        {
            // With no helper, Initialized stays false and Update never runs CheckValues.
            if (_userVehicleHelper == null)
                return;

            // Set user default displays
            if((!ObjectUtil.IsNull(_descriptor.shovelCyclesPanel) && !ObjectUtil.IsNull(_descriptor.excavatorCyclesPanel)))
            {
                SetDefaultMode();
            }

            Initialized = true;
        }

        private void SetDefaultMode()
        {
            _descriptor.shovelCyclesPanel.SetActive(false);
            _descriptor.excavatorCyclesPanel.SetActive(false);
        }

        private void OnBackhoeMode(bool value)
        {
            if (ObjectUtil.IsNull(_descriptor.shovelCyclesPanel) || ObjectUtil.IsNull(_descriptor.excavatorCyclesPanel))
                return;

            // A mode change while the motor or key is off is cached in _excavatorModeOn but not
            // shown. It is reapplied only when Key1On next switches to 1, and that path does not
            // check the motor.
            if (_motorStatus == 1 && _key1On == 1)
            {
                SetBackhoeMode(value);
            }
        }

        /// <summary>
        /// A value of true shows the excavator panel and hides the shovel panel; false does the
        /// opposite.
        /// </summary>
        internal void SetBackhoeMode(bool value)
        {
            _descriptor.shovelCyclesPanel.SetActive(!value);
            _descriptor.excavatorCyclesPanel.SetActive(value); 
        }


        private void CheckValues()
        {
            var value = -1f;

            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out value) && _key1On != value)
            {
                _key1On = value;

                // The mode is applied from GetValue<bool> with false as the second argument, so
                // the display catches up with any change skipped while the key was off.
                if (_key1On == 1.0f)
                {
                    if (!ObjectUtil.IsNull(_descriptor.shovelCyclesPanel) && !ObjectUtil.IsNull(_descriptor.excavatorCyclesPanel))
                    {
                        SetBackhoeMode(GetValue<bool>(TelemetryId.BackhoeMode, false));
                    }
                }
                else if(_key1On == 0f)
                {
                    SetInitialValues();
                }
            }

            if (!ObjectUtil.IsNull(_descriptor.shovelCyclesPanel) && !ObjectUtil.IsNull(_descriptor.excavatorCyclesPanel) && _telemetryService.TryGetValue(TelemetryId.BackhoeMode, out value) && _excavatorModeOn != value)
            {
                _excavatorModeOn = value;
                OnBackhoeMode(value == 1);
            }

            // MotorStatus is read last, so a motor change only affects mode changes seen in later
            // frames.
            if (_telemetryService.TryGetValue(TelemetryId.MotorStatus, out value) && _motorStatus != value)
            {
                _motorStatus = value;
            }
        }

        protected override void Update()
        {
            if (!Initialized)
                return;

            CheckValues();
        }

        #endregion Methods
    }
}
