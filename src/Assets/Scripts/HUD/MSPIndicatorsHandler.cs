/*
 * Base behaviour for gauge panels drawn as segmented bars. Ignition changes move _keyState away
 * from -1 or back to it. Leaving -1 starts a 2 second InitialAnimation that forces the indicators
 * on. While the key is -1 or the animation runs, DrawBar and DrawBarFakeValues leave the segments
 * untouched. Bars can follow bus values or the static fake values rolled in Awake.
 */
using TellaDor.Services;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class MSPIndicatorsHandler : GenericPanelHandler
    {
        /// <summary>
        /// -1 means no key position; any other value allows bar drawing.
        /// </summary>
        protected int _keyState = -1;

        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        protected abstract void DisplayIndications (bool state);
        protected abstract void ForceDisplayIndicators(bool state);

        /// <summary>
        /// Static, so shared by every instance of every subclass; each Awake rerolls all four.
        /// </summary>
        protected static float _fakeCoolingLiquidTemperature;
        protected static float _fakeOilPressure;
        protected static float _fakeOilTempereature;
        protected static float _fakeOilHydraPressure;


        protected void variblesInit()
        {
            // Each value lands between 0.5 and 0.6, since Random.Range with floats includes both
            // ends.
            _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0.0f, 0.1f);
            _fakeOilPressure = 0.5f + UnityEngine.Random.Range(0.0f, 0.1f);
            _fakeOilTempereature = 0.5f + UnityEngine.Random.Range(0.0f, 0.1f);
            _fakeOilHydraPressure = 0.5f + UnityEngine.Random.Range(0.0f, 0.1f);
        }

        public virtual void Awake()
        {
            variblesInit();
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {

            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState!= -1){
                    // Started by name so the StopCoroutine by name below can cancel it when the
                    // key returns to -1.
                    StartCoroutine("InitialAnimation", 2f);
                    return;
                }
            }

            else if (_keyState!= -1){
                _keyState = (int)dataBusObject.Value;

                if (_keyState == -1){
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }
            }



        }


        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds (seconds);
            _isInitialAnimation = false;
            DisplayIndications(false);
        }

        private void IndicatorsAnimation (DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState!= -1){
                    StartCoroutine("InitialAnimation", 2f);
                    return;
                }
            }

            else if (_keyState!= -1){
                _keyState = (int)dataBusObject.Value;

                if (_keyState == -1){
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }
            }
        }

        /// <summary>
        /// For n segments, segment i lights when the value is strictly above min + i*(max-min)/n.
        /// For example, min 0, max 100 and 5 segments give thresholds 0, 20, 40, 60 and 80, so 50
        /// lights three segments and exactly 0 lights none.
        /// </summary>
        protected override void DrawBar(DataBusObject dataBusObject, AbstractHComponentDescriptor.Bar bar)
        {   
            if (_keyState != -1 && !_isInitialAnimation)
            {
                float value = (float)dataBusObject.Value;
                float minValue = bar.MinValue;
                float maxValue = bar.MaxValue;
                for (int i =0; i < bar.BarComponents.Length; i++)
                {
                    SetActive(bar.BarComponents[i], value > ((maxValue - minValue) / bar.BarComponents.Length * i + minValue));
                }
            }
        }

        /// <summary>
        /// Same layout but with &gt;=, so a value on a threshold lights that segment. With min 0,
        /// max 1 and 4 segments, a fake value of 0.5 lights three segments, and any value at or
        /// above min lights the first.
        /// </summary>
        protected void DrawBarFakeValues(float value, AbstractHComponentDescriptor.Bar bar)
        {   
            if (_keyState != -1 && !_isInitialAnimation)
            {
                float valueFake = value;
                float minValue = bar.MinValue;
                float maxValue = bar.MaxValue;
                for (int i =0; i < bar.BarComponents.Length; i++)
                {
                    SetActive(bar.BarComponents[i], valueFake >= ((maxValue - minValue) / bar.BarComponents.Length * i + minValue));
                }
            }
        }

        /// <summary>
        /// Sets every image in the array, with no key or animation check.
        /// </summary>
        protected void EnableBar(Image[] _bar, bool state)
        {
            for (int i =0; i <_bar.Length; i++)
            {
                SetActive(_bar[i], state);
            }
        }

        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
    }
}
