/*
 * Drives an engine-temperature needle, a fuel needle and an engine-temperature text from
 * telemetry, with the ignition key deciding whether live values or zero are shown. The component
 * stays uninitialized until the vehicle service supplies RemoteStaticInfo, whether that happens
 * right away or later through its ready callback. Once initialized, Update polls telemetry every
 * frame and acts only on changed readings. Each change starts a new coroutine that eases the
 * needle toward its target, using one of two rotation routines chosen by the vehicle's HudData
 * flags. The shared NeedleHandler computes every target angle and applies it.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Este Handler de widget muestra el nivel de combustible y la
    /// temperatura del motor cuando tenemos la llave puesta en Key
    /// </summary>
    public class HCOM_PI_MinesimEngineTempNorm : GenericPanelHandlerPI
    {
        /// <summary>
        /// Provides RemoteStaticInfo, whose HudData flags choose the rotation routine for each
        /// needle; until it is ready, nothing is polled.
        /// </summary>
        [Inject] private IVehicleService _vehicleService;
        
        private HDES_PI_MinesimEngineTempNorm _descriptor;
        protected NeedleHandler _needleHandler;
        
        /// <summary>
        /// Stays null until the vehicle service is ready. SetFuelNeedle and
        /// SetEngineTemperatureNeedle read its HudData, so both depend on it being set.
        /// </summary>
        private UserVehicleHelper _userVehicleHelper;
        
        /// <summary>
        /// Last readings seen; a needle or text is only touched when telemetry differs from these.
        /// They start at 0, so a first reading of exactly 0 triggers nothing.
        /// </summary>
        private float _engineTemperatureNorm;
        private float _engineTemperature;
        

        /// <summary>
        /// Last FillRate reading, so the fuel needle gets a new coroutine only when the level
        /// actually changes.
        /// </summary>
        private float _fillRate;

       

        /// <summary>
        /// El Handler es invocado por su HObject
        /// dependiendo de la definición. Por defecto
        /// el CMP_Hobject invoca en el método Start.
        /// TODA inicialización y seteo de valores
        /// iniciales debe ir en este método
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_MinesimEngineTempNorm) descriptor;
            _needleHandler = new NeedleHandler(5, _telemetryService, coroutineService);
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
        
        private void SetUserVehicleHelper()
        {
            // Without the helper, Initialized stays false and Update skips all polling.
            if (_userVehicleHelper == null) return;
            
            Initialized = true;
            CheckKeyState();
        }
        
        /// <summary>
        /// Dependiendo del estado de la llave mostramos 
        /// el combustible, o lo fijamos a ZERO
        /// </summary>
        private void CheckKeyState()
        {
            // The fuel needle is set here only when its pivot exists and Key1On can be read;
            // otherwise it keeps its current pose until a later key event or fill-rate change.
            if (_descriptor.FuelNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.Key1On, out float keyValue))
            {
                if (keyValue >= 1f)
                {
                    if (_descriptor.FuelNeedle.Pivot)
                    {
                        SetFuelNeedle(NeedleValueFor(TelemetryId.FillRate));
                    }
                 
                }
                else
                {
                    if (_descriptor.FuelNeedle.Pivot != null)
                    SetFuelNeedle(0);
                }
            }
        }
        
        /// <summary>
        /// Se registra al OnServiceReady del VehicleService y lo
        /// retorna el callback. Se setea el valor de _userVehicleHelper
        /// y se saca el delegado de la lista
        /// </summary>
        private void VehicleServiceOnServiceReady(IService service)
        {
            // Unsubscribing first makes this handler run only once, even if the service raises the
            // event again.
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            SetUserVehicleHelper();
        }

        private void OnEngineTemperature(float value)
        {
            if (_descriptor.EngineTemperatureNeedle.Pivot == null) return;
            SetEngineTemperatureNeedle(value);
        }

        private void SetFuelNeedle(float value)
        {
            // With keepGasolineAngleInBounds set, the routine that wraps angles through
            // KeepAngleInBounds is used. Every call starts a separate coroutine, and the lambda
            // returns the fixed value captured here.
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
            {
                coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.FuelNeedle, () => value));
            }
            else
            {
                coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.FuelNeedle, () => value));
            }
        }

        /// <summary>
        /// Invocado por la clase padre GenericPanelHandler,
        /// registrado previamente al evento OnMachIgnitionKey
        /// del Telemetry Service
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState)
        {
            // Key 1 or above restores the live readings; anything lower drives both needles and
            // the text to 0.
            KeyState = keyState;
            
            if (KeyState >= 1)
            {
                if (_descriptor.engineTempValueText != null)
                {
                    // Shows the cached reading unfloored, whereas CheckValues floors it, so 87.6
                    // appears here as "87.6" but later as "87".
                    _descriptor.engineTempValueText.text = _engineTemperature.ToString();
                }

                if (_descriptor.EngineTemperatureNeedle.Pivot)
                {
                    SetEngineTemperatureNeedle(NeedleValueFor(TelemetryId.EngineTemperatureNorm));
                }

                if (_descriptor.FuelNeedle.Pivot)
                {
                    SetFuelNeedle(NeedleValueFor(TelemetryId.FillRate));
                }
                
            }
            else
            {
                if (_descriptor.engineTempValueText != null)
                {
                    _descriptor.engineTempValueText.text = 0.ToString();
                }

                if (_descriptor.EngineTemperatureNeedle.Pivot != null)
                {
                    SetEngineTemperatureNeedle(0);
                }

                if (_descriptor.FuelNeedle.Pivot)
                {
                    SetFuelNeedle(0);
                }
            }
        }

        private void CheckValues()
        {
            //ENGINE TEMP NORM NEEDLE
            if (_descriptor.EngineTemperatureNeedle.Pivot &&
                _telemetryService.TryGetValue(TelemetryId.EngineTemperatureNorm, out float temperatureValueNorm))
            {
                // The temperature needle follows telemetry whatever the key state, unlike the text
                // and fuel needle below, which both require KeyState of 1 or more.
                if (_engineTemperatureNorm != temperatureValueNorm)
                {
                    _engineTemperatureNorm = temperatureValueNorm;
                    OnEngineTemperature(temperatureValueNorm);
                }
            }
            
            if (_descriptor.engineTempValueText != null && KeyState >= 1 &&
                _telemetryService.TryGetValue(TelemetryId.EngineTemperature, out float engineTemperature) &&
                _engineTemperature != engineTemperature)
            {
                _engineTemperature = engineTemperature;
                // Floor drops the decimals: 87.9 becomes "87".
                _descriptor.engineTempValueText.text = Mathf.Floor(_engineTemperature).ToString();
            }
            
            //FUEL NEEDLE
            if (_descriptor.FuelNeedle.Pivot &&
                KeyState >= 1 &&
                _telemetryService.TryGetValue(TelemetryId.FillRate, out float fillRateValue) &&
                _fillRate != fillRateValue)
            {
                _fillRate = fillRateValue;
                SetFuelNeedle(NeedleValueFor(TelemetryId.FillRate));
            }
        }


        private void SetEngineTemperatureNeedle(float value)
        {
            if (_userVehicleHelper.HudData.keepHeatAngleInBounds)
            {
                coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.EngineTemperatureNeedle, () => value));
            }
            else  
            {
                coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.EngineTemperatureNeedle, () => value));
            }
        }

        /// <summary>
        /// Starts from the raw localEulerAngles.z, which Unity reports between 0 and 360,
        /// recomputes the target each frame and stops once within 0.1 of it. If NeedleVelocity
        /// times deltaTime were 0.1, a move from 0 to 90 would pass 9, then 17.1, and so on,
        /// slowing as it closes in.
        /// </summary>
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
            
            while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
                yield return CoroutineUtils.WaitForTheNextFrame();
                // The step comes after the yield, so it uses the deltaTime of the frame it is
                // applied in.
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle,
            System.Func<float> value)
        {
            // Current and target angles both pass through KeepAngleInBounds, so the distance test
            // and the Lerp compare angles expressed in the same range.
            float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue =
                _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
            while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue =
                    _needleHandler.KeepAngleInBounds(
                        _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue,
                    _needleHandler.NeedleVelocity * Time.deltaTime));
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        protected override void Update()
        {
            // Base update and polling wait until the vehicle helper has been set.
            if (!Initialized) return;
            base.Update();
            CheckValues();
            
        }

    }
}
