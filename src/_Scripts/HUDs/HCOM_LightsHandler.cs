/*
 * Drives the lights panel. Steady lamps such as beams, fog, work and rotary lights are switched by
 * ApplyOnPanel on bus changes. Blinker and warning changes are routed through a LightsHandler that
 * receives the left, right and warning values together. The property overrides copy the engine,
 * key and initial-animation state set on this component into that LightsHandler, so each
 * assignment reaches both. InitializeComponent builds the LightsHandler before the base
 * initializer, and OnDestroy hands its teardown to it.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_LightsHandler : GenericPanelHandler
    {
        private HDES_TP_Lights _descriptor;
        /// <summary>
        /// Created in InitializeComponent from the descriptor and the base's coroutineService. The
        /// property setters and the blinker handlers all dereference it.
        /// </summary>
        private LightsHandler _lightsHandler;

        /// <summary>
        /// Only the setter is overridden: each assignment is stored by the base and forwarded to
        /// the lights handler.
        /// </summary>
        protected override bool IsEngineRunning
        {
            set
            {
                base.IsEngineRunning = value;
                _lightsHandler.IsEngineRunning = value;
            }
        }

        protected override int KeyState
        {
            set
            {
                base.KeyState = value;
                _lightsHandler.KeyState = value;
            }
        }

        protected override bool IsInitialAnimation
        {
            set
            {
                base.IsInitialAnimation = value;
                _lightsHandler.IsInitialAnimation = value;
            }
        }

        /// <summary>
        /// _lightsHandler is built before the base initializer, so it already exists if that call
        /// assigns IsEngineRunning, KeyState or IsInitialAnimation. coroutineService is read at
        /// this point, before the base call. The cast throws InvalidCastException for any other
        /// descriptor type.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Lights)descriptor;
            _lightsHandler = new LightsHandler(_descriptor, coroutineService);
            
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Every present image is paired with its key, including the blinkers, even though their
        /// changes are not sent to ApplyOnPanel. RearWorkLights is paired with BackWorkLights.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.BeamLights != null)
            {
                AddSprite(DataBusKey.BeamLights, _descriptor.BeamLights);
            }

            if (_descriptor.FullBeamLights != null)
            {
                AddSprite(DataBusKey.FullBeamLights, _descriptor.FullBeamLights);
            }

            if (_descriptor.PositionLights != null)
            {
                AddSprite(DataBusKey.PositionLights, _descriptor.PositionLights);
            }

            if (_descriptor.LeftBlinker != null)
            {
                AddSprite(DataBusKey.LeftBlinkerLights, _descriptor.LeftBlinker);
            }

            if (_descriptor.RightBlinker != null)
            {
                AddSprite(DataBusKey.RightBlinkerLights, _descriptor.RightBlinker);
            }

            if (_descriptor.FrontFogLights != null)
            {
                AddSprite(DataBusKey.FrontFogLights, _descriptor.FrontFogLights);
            }

            if (_descriptor.RearFogLights != null)
            {
                AddSprite(DataBusKey.RearFogLights, _descriptor.RearFogLights);
            }

            if (_descriptor.Warning != null)
            {
                AddSprite(DataBusKey.WarningLights, _descriptor.Warning);
            }
            
            if (_descriptor.FrontWorkLights != null)
            {
                AddSprite(DataBusKey.FrontWorkLights, _descriptor.FrontWorkLights);
            }
            
            if (_descriptor.RearWorkLights != null)
            {
                AddSprite(DataBusKey.BackWorkLights, _descriptor.RearWorkLights);
            }
            
            if (_descriptor.RotaryLight != null)
            {
                AddSprite(DataBusKey.RotaryLight, _descriptor.RotaryLight);
            }
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            
            if (_descriptor.BeamLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            }

            if (_descriptor.FullBeamLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            }

            if (_descriptor.PositionLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            }

            // Blinkers go to OnBlinkerLights instead of ApplyOnPanel, so a blinker change reaches
            // the lights handler rather than switching its image directly here.
            if (_descriptor.LeftBlinker != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            }

            if (_descriptor.RightBlinker != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            }

            if (_descriptor.FrontFogLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            }

            if (_descriptor.RearFogLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            }

            // The warning key has its own handler because it both feeds the blinker check and
            // switches the warning image.
            if (_descriptor.Warning != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            }
            
            if (_descriptor.FrontWorkLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            }
            
            if (_descriptor.RearWorkLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            }
            
            if (_descriptor.RotaryLight != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RotaryLight, ApplyOnPanel);
            }
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            
            // Each guard and handler must match its subscription, including OnBlinkerLights and
            // OnWarningLights, so that the delegate removed is the same one that was added.
            if (_descriptor.BeamLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            }

            if (_descriptor.FullBeamLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            }

            if (_descriptor.PositionLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            }

            if (_descriptor.LeftBlinker != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            }

            if (_descriptor.RightBlinker != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            }

            if (_descriptor.FrontFogLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            }

            if (_descriptor.RearFogLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            }

            if (_descriptor.Warning != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            }
            
            if (_descriptor.FrontWorkLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);
            }
            
            if (_descriptor.RearWorkLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);
            }
            
            if (_descriptor.RotaryLight != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RotaryLight, ApplyOnPanel);
            }
        }

        /// <summary>
        /// The changed value in obj is ignored. Each call reads all three keys afresh, so the
        /// lights handler judges left, right and warning as one combination, for example a warning
        /// turning on while the left blinker is already on. obj may therefore be null, as
        /// DisplayIndicators passes.
        /// </summary>
        private void OnBlinkerLights(DataBusObject obj)
        {
            var left = TryRead(DataBusKey.LeftBlinkerLights);
            var right = TryRead(DataBusKey.RightBlinkerLights);
            var warn = TryRead(DataBusKey.WarningLights);
            _lightsHandler.CheckBlinkers(left, right, warn);
        }

        /// <summary>
        /// Runs the same blinker re-evaluation as OnBlinkerLights, then switches the warning image
        /// itself from obj.
        /// </summary>
        private void OnWarningLights(DataBusObject obj)
        {
            var left = TryRead(DataBusKey.LeftBlinkerLights);
            var right = TryRead(DataBusKey.RightBlinkerLights);
            var warn = TryRead(DataBusKey.WarningLights);
            _lightsHandler.CheckBlinkers(left, right, warn);
            ApplyOnPanel(obj);
        }

        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);
            // After the base display pass, the blinker combination is re-sent to the lights
            // handler from current bus values. Passing null is acceptable because OnBlinkerLights
            // never reads its argument.
            OnBlinkerLights(null);
        }

        /// <summary>
        /// _lightsHandler exists only once InitializeComponent has run, so teardown is forwarded to
        /// it from here.
        /// </summary>
        private void OnDestroy()
        {
            _lightsHandler.OnDestroy();
        }
    }
}
