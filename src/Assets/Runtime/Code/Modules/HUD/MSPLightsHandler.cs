/*
 * Base behaviour for light panels that depend on the ignition key and the turn blinkers. Ignition
 * changes from the bus move _keyState away from -1 or back to it. Leaving -1 starts a 2 second
 * InitialAnimation that forces all indicators on. While the key is -1 or that animation runs,
 * ApplyOnPanel hides sprites and CheckBlinkers stops blinking. Subclasses supply the two display
 * methods, and each call to CheckBlinkers compares the bus values for the left, right and warning
 * lights with the running blink coroutines.
 */
using TellaDor.Services;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class MSPLightsHandler : GenericPanelHandler
    {
        /// <summary>
        /// Seconds between toggles, so one full on/off blink takes 0.6 s.
        /// </summary>
        private const float BlinkRate = 0.3f;

        /// <summary>
        /// -1 means no key position yet, or the key has returned to -1; any other value counts as
        /// key on.
        /// </summary>
        protected int _keyState = -1;
        /// <summary>
        /// These flags are also the loop conditions of LeftBlink and RightBlink: clearing one lets
        /// that coroutine hide its image and end at its next wake-up.
        /// </summary>
        private bool _isLeftBlinking;
        private bool _isRightBlinking;


        private IEnumerator _rightBlinkcoroutine;
        private IEnumerator _LeftBlinkcoroutine;
        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        protected abstract void DisplayIndicators(bool state);
        protected abstract void ForceDisplayIndicators(bool state);



        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            ForceDisplayIndicators(false);
        }


        /// <summary>
        /// Until a key state other than -1 arrives, or while the initial animation runs, every
        /// sprite bound to the key is forced off instead of taking the bus value.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_keyState != -1 && !_isInitialAnimation){
                base.ApplyOnPanel(dataBusObject);
            }
            else 
            {
                foreach (var id in sprites[dataBusObject.Id])
                {
                    SetActive(id, false);
                }
            }
        }


        private void IndicatorsAnimation (DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState!= -1){
                    // Started by name so the StopCoroutine by name below can cancel it; Unity
                    // stops coroutines by name only if they were started with a string.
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
            // Set before forcing the indicators on, so ApplyOnPanel and CheckBlinkers stay
            // suppressed for the whole wait.
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds (seconds);
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// Missing keys read as false; present values are cast to bool.
        /// </summary>
        protected bool TryRead(DataBusKey id)
        {
            if (databus.TryRead(id, out var obj)) return (bool)obj.Value;

            return false;
        }

        protected void CheckBlinkers(Image leftBlinkerSprite, Image rightBlinkerSprite)
        {
            if (!_isInitialAnimation && _keyState != -1){

                var blinkLeft = TryRead(DataBusKey.LeftBlinkerLights);
                var blinkRight = TryRead(DataBusKey.RightBlinkerLights);
                var Warning = TryRead(DataBusKey.WarningLights);

                // A side keeps blinking while either its own blinker or the warning lights are on.
                if (_isLeftBlinking && !(blinkLeft || Warning))
                {
                    _isLeftBlinking = false;
                }
                if (_isRightBlinking && !(blinkRight || Warning))
                {
                    _isRightBlinking = false;
                }

                // LeftBlink sets _isLeftBlinking before its first yield, and StartCoroutine runs
                // up to that yield at once, so later calls see the flag and do not start a second
                // coroutine.
                if (blinkLeft && !_isLeftBlinking)
                {
                    _LeftBlinkcoroutine = LeftBlink(BlinkRate, leftBlinkerSprite);
                    StartCoroutine(_LeftBlinkcoroutine);
                }
                if (blinkRight && !_isRightBlinking)
                {
                    _rightBlinkcoroutine = RightBlink(BlinkRate, rightBlinkerSprite);
                    StartCoroutine(_rightBlinkcoroutine);

                }

                // Warning restarts both sides together so they flash in phase. For example, with
                // only the left side blinking the right flag is false, so both coroutines are
                // stopped and restarted on the same frame. Once both run, the condition is false
                // and nothing restarts.
                if (Warning && (!_isLeftBlinking || !_isRightBlinking))
                {
                    if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                    
                        StopCoroutine(_LeftBlinkcoroutine);

                    if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                        StopCoroutine(_rightBlinkcoroutine);

                    _LeftBlinkcoroutine = LeftBlink(BlinkRate, leftBlinkerSprite);
                    StartCoroutine(_LeftBlinkcoroutine);

                    _rightBlinkcoroutine = RightBlink(BlinkRate, rightBlinkerSprite);
                    StartCoroutine(_rightBlinkcoroutine);

                }
            }
            else
            {
                // StopCoroutine skips the closing SetActive calls of the coroutines, so both
                // images are hidden here explicitly.
                if (_isLeftBlinking || _isRightBlinking) 
                {
                    if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                        StopCoroutine(_LeftBlinkcoroutine);

                    if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                        StopCoroutine(_rightBlinkcoroutine);

                    _isRightBlinking = false;
                    _isLeftBlinking = false;


                    SetActive(leftBlinkerSprite, false);
                    SetActive(rightBlinkerSprite, false);
                }
            }
        }

        private IEnumerator LeftBlink(float blinkRate, Image leftBlinkerSprite)
        {
            var lastStatus = false;

            SetActive(leftBlinkerSprite, false);

            _isLeftBlinking = true;

            while (_isLeftBlinking)
            {
                // The first pass turns the image on, so blinking starts visible right away.
                lastStatus = !lastStatus;

                SetActive(leftBlinkerSprite, lastStatus);

                yield return new WaitForSeconds(blinkRate);
            }

            SetActive(leftBlinkerSprite, false);
        }

        private IEnumerator RightBlink(float blinkRate, Image rightBlinkerSprite)
        {
            var lastStatus = false;
            SetActive(rightBlinkerSprite, false);


            _isRightBlinking = true;

            while (_isRightBlinking)
            {
                lastStatus = !lastStatus;

                SetActive(rightBlinkerSprite, lastStatus);

                yield return new WaitForSeconds(blinkRate);
            }

            SetActive(rightBlinkerSprite, false);
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            _LeftBlinkcoroutine = null;
            _rightBlinkcoroutine = null;
        }
    }
}
