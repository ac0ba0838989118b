/*
 * Animates dashboard light images by changing their alpha. It copies up to eight images from one
 * of three descriptor types into a private struct. Blinker and hazard flashing run as coroutines
 * on the injected coroutine service, each toggling an image every 0.3 seconds. CheckBlinkers and
 * CheckWarningBlink animate only when the shared gate on IsInitialAnimation, IsEngineRunning,
 * KeyState and EngineRunningExists allows it; otherwise they stop the coroutines and hide the
 * blinkers. The left and right blink flags are set by the blink coroutines themselves and cleared
 * by the check methods, which makes a running coroutine leave its loop and hide its image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public class LightsHandler
    {
        /// <summary>
        /// Common image set for the three descriptor types; any field a constructor does not assign
        /// stays null.
        /// </summary>
        private struct Descriptor
        {
            public Image PositionLights;
            public Image BeamLights;
            public Image FullBeamLights;
            public Image LeftBlinker;
            public Image RightBlinker;
            public Image FrontFogLights;
            public Image RearFogLights;
            public Image Warning;
        }

        private Descriptor _descriptor;

        private TellaDor.Services.ICoroutineService _coroutineService;

        /// <summary>
        /// Seconds between toggles, so one full on/off cycle lasts 0.6 seconds.
        /// </summary>
        private const float BlinkRate = 0.3f;
        /// <summary>
        /// Set to true inside LeftBlink or RightBlink when that coroutine first runs, and cleared
        /// by the check methods. Clearing it ends that loop at its next step.
        /// </summary>
        private bool _isLeftBlinking;
        private bool _isRightBlinking;
        /// <summary>
        /// Kept so a coroutine can be stopped later. Only OnDestroy clears these references; they
        /// are not cleared when a coroutine ends.
        /// </summary>
        private IEnumerator<float> _rightBlinkcoroutine;
        private IEnumerator<float> _LeftBlinkcoroutine;
        private IEnumerator<float> _warningBlinkCoroutine;

        /// <summary>
        /// Inputs to the animation gate in CheckBlinkers and CheckWarningBlink;
        /// HCOM_PI_LightsHandler sets them through its overridden setters.
        /// </summary>
        public bool IsEngineRunning { get; set; }
        public int KeyState { get; set; }
        public bool IsInitialAnimation { get; set; }
        public bool EngineRunningExists { get; set; }

        public LightsHandler(HDES_TP_Lights descriptor, TellaDor.Services.ICoroutineService coroutineService)
        {
            _descriptor = new Descriptor()
            {
                PositionLights = descriptor.PositionLights,
                BeamLights = descriptor.BeamLights,
                FullBeamLights = descriptor.FullBeamLights,
                LeftBlinker = descriptor.LeftBlinker,
                RightBlinker = descriptor.RightBlinker,
                FrontFogLights = descriptor.FrontFogLights,
                RearFogLights = descriptor.RearFogLights,
                Warning = descriptor.Warning
            };
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// This descriptor supplies no blinker images, so LeftBlinker and RightBlinker stay null
        /// and ShutoffBlinkers does nothing. The Warning image comes from WarningLight.
        /// </summary>
        public LightsHandler(HDES_LMVLights descriptor, TellaDor.Services.ICoroutineService coroutineService)
        {
            _descriptor = new Descriptor()
            {
                PositionLights = descriptor.PositionLights,
                BeamLights = descriptor.BeamLights,
                FullBeamLights = descriptor.FullBeamLights,
                FrontFogLights = descriptor.FrontFogLights,
                RearFogLights = descriptor.RearFogLights,
                Warning = descriptor.WarningLight                
            };
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Only high beam and the two blinkers are set here; every other image stays null.
        /// </summary>
        public LightsHandler(HDES_BP_Lights descriptor, TellaDor.Services.ICoroutineService coroutineService)
        {
            _descriptor = new Descriptor()
            {
                FullBeamLights = descriptor.FullBeamLights,
                LeftBlinker = descriptor.LeftBlinker,
                RightBlinker = descriptor.RightBlinker
            };
            _coroutineService = coroutineService;
        }

        public void CheckBlinkers(bool leftBlinker, bool rightBlinker, bool warning)
        {
            // Animation is allowed when no initial animation is running and one of these holds:
            // the engine runs; the key is 0 while an engine-running signal exists; or the key is 1
            // while none exists. For example, key 1 with the engine off passes when
            // EngineRunningExists is false and fails when it is true.
            if (!IsInitialAnimation && 
                (IsEngineRunning || 
                (KeyState == 0 && !IsEngineRunning && EngineRunningExists) || 
                (KeyState == 1 && !IsEngineRunning && !EngineRunningExists)))
            {
                // A blinking side keeps its flag while its own blinker or the hazard is on.
                // Otherwise the flag is cleared, so that side's coroutine exits and hides its
                // image.
                if (_isLeftBlinking && !(leftBlinker || warning))
                {
                    _isLeftBlinking = false;
                }

                if (_isRightBlinking && !(rightBlinker || warning))
                {
                    _isRightBlinking = false;
                }

                // A new coroutine starts only when that side is not already blinking. Its flag is
                // set by the coroutine itself, not here.
                if (leftBlinker && !_isLeftBlinking)
                {
                    _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                    _coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                }

                if (rightBlinker && !_isRightBlinking)
                {
                    _rightBlinkcoroutine = RightBlink(BlinkRate);
                    _coroutineService.StartCoroutine(this, _rightBlinkcoroutine);
                }

                // With hazards on and either side idle, any existing left and right coroutines are
                // stopped, and both sides are restarted together from the hidden state.
                if (warning && (!_isLeftBlinking || !_isRightBlinking))
                {
                    if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                    {
                        _coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                    }
                    if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                    {
                        _coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                    }
                    _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                    _coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                    _rightBlinkcoroutine = RightBlink(BlinkRate);
                    _coroutineService.StartCoroutine(this,_rightBlinkcoroutine);
                }
            }
            else if (_isLeftBlinking || _isRightBlinking)
            {
                // Outside the gate, running blinks are stopped, both flags cleared and all blinker
                // images hidden. This runs only when a side was flagged as blinking.
                if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                {
                    _coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                }
                if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                {
                    _coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                }
                _isRightBlinking = false;
                _isLeftBlinking = false;
                ShutoffBlinkers();
            }
        }

        /// <summary>
        /// Uses the same gate as CheckBlinkers but flashes only the Warning image; the leftBlinker
        /// and rightBlinker arguments are not read.
        /// </summary>
        public void CheckWarningBlink(bool leftBlinker, bool rightBlinker, bool warning)
        {
            if (!IsInitialAnimation
                && (IsEngineRunning
                    || (KeyState == 0 && !IsEngineRunning && EngineRunningExists)
                    || (KeyState==1 && !IsEngineRunning && !EngineRunningExists))
            ) {
                // The left and right coroutines are stopped before the warning coroutine starts,
                // but their flags are left as they were.
                if (warning && (!_isLeftBlinking || !_isRightBlinking))
                {
                    if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                    {
                        _coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                    }
                    if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                    {
                        _coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                    }
                    _warningBlinkCoroutine = WarningBlink(BlinkRate);
                    _coroutineService.StartCoroutine(this, _warningBlinkCoroutine);
                }
                else
                {
                    // StopAllCoroutines also halts any blinker coroutines owned by this handler,
                    // and the warning image is then left fully visible.
                    if (ObjectUtil.IsNotNull(_warningBlinkCoroutine))
                    {
                        _coroutineService.StopCoroutine(this, _warningBlinkCoroutine);
                    }
                    _coroutineService.StopAllCoroutines(this);
                    SetActive(_descriptor.Warning, true);
                }
            }
            else
            {                
                // Outside the gate every coroutine is stopped, both flags are cleared, and the
                // warning and blinker images are hidden.
                if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                {
                    _coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                }
                if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                {
                    _coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                }
                if (ObjectUtil.IsNotNull(_warningBlinkCoroutine))
                {
                    _coroutineService.StopCoroutine(this, _warningBlinkCoroutine);
                }
                _coroutineService.StopAllCoroutines(this);
                _isRightBlinking = false;
                _isLeftBlinking = false;
                SetActive(_descriptor.Warning, false);
                ShutoffBlinkers();
            }
        }

        /// <summary>
        /// Runs until stopped from outside. It hides the image, then toggles it before each wait,
        /// so the image is visible during the first interval.
        /// </summary>
        private IEnumerator<float> WarningBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descriptor.Warning, false);
            while (true)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.Warning, lastStatus);
                yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(blinkRate);
            }
        }

        /// <summary>
        /// Setting the flag on first run lets the check methods see this side as blinking. The loop
        /// ends once they clear the flag, and the image is hidden on exit.
        /// </summary>
        private IEnumerator<float> LeftBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descriptor.LeftBlinker, false);
            _isLeftBlinking = true;
            while (_isLeftBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.LeftBlinker, lastStatus);
                yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(blinkRate);
            }
            SetActive(_descriptor.LeftBlinker, false);
        }

        private IEnumerator<float> RightBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descriptor.RightBlinker, false);
            _isRightBlinking = true;
            while (_isRightBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.RightBlinker, lastStatus);
                yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(blinkRate);
            }
            SetActive(_descriptor.RightBlinker, false);
        }

        public void OnDestroy()
        {
            _coroutineService.StopAllCoroutines(this);
            _LeftBlinkcoroutine = null;
            _rightBlinkcoroutine = null;
        }

        /// <summary>
        /// Shows or hides the image by setting its alpha to 1 or 0, keeping its RGB colour and
        /// leaving its GameObject active.
        /// </summary>
        public void SetActive(Image sprite, bool set)
        {
            var tempColor = sprite.color;
            tempColor.a = (set) ? 1 : 0;
            sprite.color = tempColor;
        }

        public void ShutoffBlinkers()
        {
            // Acts only when both blinker images exist; the Warning image is hidden too if
            // present.
            if (_descriptor.LeftBlinker != null && _descriptor.RightBlinker != null)
            {
                SetActive(_descriptor.LeftBlinker, false);
                SetActive(_descriptor.RightBlinker, false);
                if (_descriptor.Warning != null)
                    SetActive(_descriptor.Warning, false);
            }
        }
    }
}
