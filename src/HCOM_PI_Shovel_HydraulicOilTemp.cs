/*
 * Drives a hydraulic oil temperature needle from HydraulicOilTemperatureNorm, plus a text showing
 * HydraulicOilTemperature rounded down to whole units. Setup waits for the vehicle service as in
 * the other needle panels: a deferred OnServiceReady handler runs base initialization once, and
 * Update does nothing until then. While KeyState is at least 1, Update polls both values, and
 * changes start an easing coroutine or rewrite the text. The ignition-key callback refreshes both
 * from stored or live values, or resets them to 0.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;
using Debug = UnityEngine.Debug;

namespace TellaDor.HUD
{
    public class HCOM_PI_Shovel_HydraulicOilTemp : GenericPanelHandlerPI
    {
	    [Inject]
	    private IVehicleService _vehicleService;
	    [Inject]
	    private ICoroutineService _coroutineService;

		private HDES_PI_Shovel_HydraulicOilTemp _descriptor;
        /// <summary>
        /// Built with 5 and the services; supplies angle conversion, clamping, SetRotation and
        /// NeedleVelocity for the coroutines.
        /// </summary>
        protected NeedleHandler _needleHandler;
        private UserVehicleHelper _userVehicleHelper;
        private IHScreen _screen;
        
        /// <summary>
        /// Last normalized value sent to the needle and last raw temperature shown as text; both
        /// start at 0, so a first reading of 0 is not treated as a change.
        /// </summary>
        private float hydraulicOilTempValueNorm;
        private float hydraulicOilTempValue;

        /// <summary>
        /// If the service is not ready, or RemoteStaticInfo is null, Initialized stays false until
        /// VehicleServiceOnServiceReady succeeds.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Shovel_HydraulicOilTemp) descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(5, _telemetryService, coroutineService);
            
            if (_vehicleService.IsServiceReady)
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                Initialized = true;

                CheckKeyState();
            }
        }

        /// <summary>
        /// Uses Key1On from telemetry directly, so the needle is placed correctly right after
        /// setup.
        /// </summary>
        private void CheckKeyState()
        {
	        if (_descriptor.hydraulicOilTempNeedle.Pivot && _telemetryService.TryGetValue( TelemetryId.Key1On, out float keyState))
	        {
		        if (keyState >= 1)
		        {
			        if (_descriptor.hydraulicOilTempNeedle.Pivot)
						SetHydraulicOilTempNeedle(NeedleValueFor(TelemetryId.HydraulicOilTemperatureNorm));
		        }
		        else if (ObjectUtil.IsNotNull(_descriptor.hydraulicOilTempNeedle.Pivot))
			        SetHydraulicOilTempNeedle(0);
	        }
        }
        
        /// <summary>
        /// Unsubscribes before anything else so it runs once, and the !Initialized check keeps base
        /// initialization from running a second time.
        /// </summary>
        private void VehicleServiceOnServiceReady(IService service)
        {
	        _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
	        _userVehicleHelper = _vehicleService.RemoteStaticInfo;

	        if (_userVehicleHelper != null && !Initialized)
	        {
		        base.InitializeComponent(_screen, _descriptor);
		        Initialized = true;

		        CheckKeyState();
	        }
        }
        
        /// <summary>
        /// The HudData flag keepGasolineAngleInBounds picks the clamped or the raw-angle coroutine;
        /// the value is captured so each frame aims at a fixed target.
        /// </summary>
        private void SetHydraulicOilTempNeedle(float value)
        {
	        if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
		        _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.hydraulicOilTempNeedle, () => value));
	        else
		        _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.hydraulicOilTempNeedle, () => value));
        }
        
        /// <summary>
        /// Eases the raw localEulerAngles.z toward the target by a fraction NeedleVelocity *
        /// deltaTime per frame, stopping within 0.1.
        /// </summary>
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
	        var currentValue = needle.Pivot.localEulerAngles.z;
	        var destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

	        while (Math.Abs(destinationValue - currentValue) > 0.1f)
	        {
		        destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

		        yield return CoroutineUtils.WaitForTheNextFrame();
			        
		        currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);

		        _needleHandler.SetRotation(needle.Pivot, currentValue);
	        }
        }

        /// <summary>
        /// Same as the raw version, but every angle goes through KeepAngleInBounds so the values
        /// compared share one range.
        /// </summary>
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
	        var currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
	        var destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

	        while (Math.Abs(destinationValue - currentValue) > 0.1f)
	        {
		        destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));
	            
		        yield return CoroutineUtils.WaitForTheNextFrame();
			        
		        currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));

		        _needleHandler.SetRotation(needle.Pivot, currentValue);
	        }
        }
        
        /// <summary>
        /// Only the pivot is checked here; key and engine state are not.
        /// </summary>
        private void OnHydraulicTemp(float value)
        {            
	        if (ObjectUtil.IsNull(_descriptor.hydraulicOilTempNeedle.Pivot))
		        return;

	        SetHydraulicOilTempNeedle(value);
        }
        
        /// <summary>
        /// Key on restores the text from the stored raw temperature without flooring it, then moves
        /// the needle to the live normalized reading; key off sets the text to "0" and the needle
        /// to 0.
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState)
        {
	        KeyState = keyState;
	        if (KeyState >= 1)
	        {
		        if(ObjectUtil.IsNotNull(_descriptor.hydraulicOilTempValueText))
					_descriptor.hydraulicOilTempValueText.text = hydraulicOilTempValue.ToString();
		        
		        if (_descriptor.hydraulicOilTempNeedle.Pivot)
					SetHydraulicOilTempNeedle(NeedleValueFor(TelemetryId.HydraulicOilTemperatureNorm));
	        }
	        else
	        {
		        if(ObjectUtil.IsNotNull(_descriptor.hydraulicOilTempValueText))
					_descriptor.hydraulicOilTempValueText.text = "0";
		        
		        if(ObjectUtil.IsNotNull(_descriptor.hydraulicOilTempNeedle.Pivot))
			        SetHydraulicOilTempNeedle(0);
	        }
        }

        /// <summary>
        /// The needle and the text are updated independently. The text is floored, so 72.8 is shown
        /// as "72".
        /// </summary>
        private void CheckValues()
        {
	        if (_descriptor.hydraulicOilTempNeedle.Pivot && _telemetryService.TryGetValue(TelemetryId.HydraulicOilTemperatureNorm, out var transm))
		        if (transm != hydraulicOilTempValueNorm)
		        {
			        hydraulicOilTempValueNorm = transm;
			        OnHydraulicTemp(transm);
		        }
	        
	        if (ObjectUtil.IsNotNull(_descriptor.hydraulicOilTempValueText))
		        if (KeyState >= 1)
			        if (_telemetryService.TryGetValue(TelemetryId.HydraulicOilTemperature, out float transmTemp))
				        if (hydraulicOilTempValue != transmTemp)
				        {
					        hydraulicOilTempValue = transmTemp;
					        _descriptor.hydraulicOilTempValueText.text = Mathf.Floor(hydraulicOilTempValue).ToString();
				        }
        }

        /// <summary>
        /// Nothing runs before the deferred setup, and polling happens only with the key on.
        /// </summary>
        protected override void Update()
        {
            if (!Initialized)
                return;

            base.Update();
            if (KeyState >= 1)
                CheckValues();
        }
    }
}
