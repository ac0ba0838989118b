/*
 * Shows engine breakdown warnings: the fuel, overheating and oil images follow telemetry, but only
 * while the dashboard switch reads 1. The last breakdown readings are cached. When the switch
 * changes to 0, all three images are hidden; when it changes to another value, they are restored
 * from the cache before new readings are checked. A BreakdownHandler is filled with the fuel and
 * overheating images at initialisation and shut off by SetInitialValues.
 */
using TellaDor.Services.Telemetry;
using VehicleDynamics;
using Breakdown = VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVBreakdowns : GenericPanelHandlerPI
    {
        private HDES_LMVBreakdowns _descriptor;
        private BreakdownHandler _breakdownHandler;

        /// <summary>
        /// Last breakdown readings, where 1 means active. They are kept while the switch is off so
        /// the images can be restored.
        /// </summary>
        private float _isNoFuel;
        private float _isOverheatingFailure;
        private float _isOilFailure;
        private float _keyActiveValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_LMVBreakdowns) descriptor;
            _breakdownHandler = new BreakdownHandler();
            InitializeBreakdowns();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        private void InitializeBreakdowns()
        {
            // Only fuel and overheating are registered with the breakdown handler. The oil image
            // is driven by telemetry alone.
            if (_descriptor.FuelFailure)
            {
                _breakdownHandler.Breakdowns.Add(Breakdown.Id.NoFuel, new BreakdownHandler.BreakdownSettings(_descriptor.FuelFailure, false));
            }
            
            if (_descriptor.OverHeatedMotor)
            {
                _breakdownHandler.Breakdowns.Add(Breakdown.Id.Overheating, new BreakdownHandler.BreakdownSettings(_descriptor.OverHeatedMotor, false));
            }
        }

        protected override void SetInitialValues()
        {
            _breakdownHandler.ShutoffBreakdowns();
        }

        #region GPH

        protected override void InitDict()
        {
            if (_descriptor.FuelFailure)
            {
                AddSprite(TelemetryId.NoFuel, _descriptor.FuelFailure);
            }
            if (ObjectUtil.IsNotNull(_descriptor.OverHeatedMotor))
            {
                AddSprite(TelemetryId.Overheating, _descriptor.OverHeatedMotor);
            }
            if (_descriptor.OilFailure)
            {
                AddSprite(TelemetryId.OilFailure, _descriptor.OilFailure);
            }
        }

        #endregion

        protected override void Update()
        {
            if (!Initialized)
                return;

            float _value;

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out _value))
            {
                {
                    // On a switch change, 0 hides all three images and any other value restores
                    // them from the cached readings.
                    if (_value != _keyActiveValue)
                    {
                        if (_value == 0)
                        {
                            SetActive(_descriptor.FuelFailure,false);
                            SetActive(_descriptor.OverHeatedMotor,false);
                            SetActive(_descriptor.OilFailure,false);
                        }
                        else
                        {
                            SetActive(_descriptor.FuelFailure,_isNoFuel == 1);
                            SetActive(_descriptor.OverHeatedMotor,_isOverheatingFailure == 1);
                            SetActive(_descriptor.OilFailure,_isOilFailure == 1);
                        }
                    }

                    // Cached on every read, whether it changed or not. Breakdowns are polled each
                    // frame only while the switch is exactly 1.
                    _keyActiveValue = _value;

                    if (_keyActiveValue == 1)
                    {
                        CheckBreakdowns();
                    }
                }
            }

        }
     
        private void CheckBreakdowns()
        {
            float _value;

            // Each check is skipped when its image is not assigned, and an image changes only when
            // its reading changes.
            if (_descriptor.FuelFailure != null)
                if (_telemetryService.TryGetValue(TelemetryId.NoFuel, out _value))
                {
                    if (_value != _isNoFuel)
                    {
                        _isNoFuel = _value;
                        SetActive(_descriptor.FuelFailure,_isNoFuel == 1);
                    }
                }
            
            if (_descriptor.OverHeatedMotor != null)
                if (_telemetryService.TryGetValue(TelemetryId.Overheating, out _value))
                {
                    if (_value != _isOverheatingFailure)
                    {
                        _isOverheatingFailure = _value;
                        SetActive(_descriptor.OverHeatedMotor,_isOverheatingFailure == 1);
                    }
                }

            if (_descriptor.OilFailure != null)
                if (_telemetryService.TryGetValue(TelemetryId.OilFailure, out _value))
                {
                    if (_value != _isOilFailure)
                    {
                        _isOilFailure = _value;
                        SetActive(_descriptor.OilFailure,_isOilFailure == 1);
                    }
                }
        }
    }
}
