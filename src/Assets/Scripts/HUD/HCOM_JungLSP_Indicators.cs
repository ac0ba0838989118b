/*
 * Runs the forklift warning-light panel. Parking brake, turtle mode and dead-man sprites are
 * registered in InitDict and follow their bus values, gated by the ignition. A collision
 * infraction flashes the collision icon for one second. Breakdown writes keep a count of active
 * failures for the warning light and set the empty-battery and high-temperature lights. Each
 * engine start runs a 3 second check that forces all icons on, then DisplayIndicators(false)
 * restores them from the bus and the stored failure flags; stopping the engine hides them and
 * cancels the check.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using Rewired;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using System.Collections;

namespace TellaDor.HUD
{
    internal class HCOM_JungLSP_Indicators : GenericPanelHandler
    {
        private IgnitionState _keyState = IgnitionState.Off;
        private IInputService _inputService;
        private bool _isEngineRunning;
        private bool _initialStateBelt;
        private bool _initialStateBattery;
        private bool _initialStateRotatory;
        private HDES_JungLSP_Indicators _descLightIndicators;
        /// <summary>
        /// Handle from coroutineService, kept so IsEngineRunning can stop the initial check when
        /// the engine stops.
        /// </summary>
        private IEnumerator<float> _coroutine;
        /// <summary>
        /// Number of breakdowns reported active and not yet cleared; the warning light stays on
        /// while this is above 0.
        /// </summary>
        private int _failuresActive;
        private IInfractionService _collisionService;
        private bool _emptyBattery;
        /// <summary>
        /// True while InitialCheck waits; ApplyOnPanel ignores bus changes during that time, and
        /// DisplayIndicators(false) reapplies the bus values at the end.
        /// </summary>
        private bool _initialChecking;
        private bool _highTemperature;

        [Inject]
        private void Construct (IInputService inputService, IInfractionService infractionService)
        {
             _inputService = inputService;
            _collisionService = infractionService;
        }

        /// <summary>
        /// Uses _descLightIndicators, which InitializeComponent assigns before calling the base
        /// initializer.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _descLightIndicators.ParkingBreak);
            AddSprite(DataBusKey.TurtleMode, _descLightIndicators.TurtleMode);
            AddSprite(DataBusKey.DeadmanPedal, _descLightIndicators.DeadMan);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLightIndicators = GetComponent<HDES_JungLSP_Indicators>();
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }




        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.DeadmanPedal, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            // Collisions come from the infraction service, not the data bus.
            _collisionService.SubscribeAnyInfraction(HandleCollision);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.DeadmanPedal, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            _collisionService.UnSubscribeAnyInfraction(HandleCollision);
        }


        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Shows the collision icon when the ignition is not Off and schedules its hide 1 s later.
        /// Each collision starts its own timer, so collisions at 0 s and 0.5 s hide the icon at 1
        /// s.
        /// </summary>
        private void HandleCollision(InfractionEventData obj)
        {
            if(obj.Id == InfractionId.Collision)
            {
                SetActive(_descLightIndicators.Collision, _keyState != IgnitionState.Off);
                StartCoroutine(DelayedDisplayIcon(_descLightIndicators.Collision, false, 1));
            }
            
        }

        /// <summary>
        /// Float variant of the same flash: only values above 0 trigger it.
        /// </summary>
        private void HandleCollision(DataBusObject dataBusObject)
        {
            if ((float)dataBusObject.Value > 0f)
            {
                SetActive(_descLightIndicators.Collision, _keyState != IgnitionState.Off);
                StartCoroutine(DelayedDisplayIcon(_descLightIndicators.Collision, false, 1));
            }
        }


        private void HandleTurtleEvent(DataBusObject obj)
        {
            var value = (bool)obj.Value;
            SetActive(_descLightIndicators.TurtleMode, value && _keyState != IgnitionState.Off);
        }


        private void HandleIgnition(DataBusObject dataBusObject)
        {
            int ignitionValue = (int)dataBusObject.Value;
            _keyState = (IgnitionState)ignitionValue;
        }


        private IEnumerator<float> InitialCheck(float seconds)
        {
            // Reads the ignition straight from the bus, with Off as the default, so the forced
            // display uses the current key even if no change event has been handled.
            _keyState = GetValue(DataBusKey.IgnitionKey, IgnitionState.Off);
            ForceDisplayIndicators(true);
            _initialChecking = true;
            // Waits through coroutineService rather than Unity's StartCoroutine, which matches how
            // IsEngineRunning starts and stops this check.
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
            _initialChecking = false;
        }

        /// <summary>
        /// With false, the three bound sprites follow their bus values, and the warning,
        /// temperature and empty-battery lights stay on only for active failures; with true, all of
        /// them are on. Unlike ForceDisplayIndicators, this ignores the ignition and sets
        /// EmptyBattery instead of BatteryLevel.
        /// </summary>
        private void DisplayIndicators(bool iconsenabled)
        {
            SetActive(_descLightIndicators.ParkingBreak, GetValue(DataBusKey.HandBrake, iconsenabled));
            SetActive(_descLightIndicators.TurtleMode, GetValue(DataBusKey.TurtleMode, iconsenabled));
            SetActive(_descLightIndicators.DeadMan, GetValue(DataBusKey.DeadmanPedal, iconsenabled));
            SetActive(_descLightIndicators.Collision, iconsenabled );
            SetActive(_descLightIndicators.Warning, iconsenabled || _failuresActive > 0);
            SetActive(_descLightIndicators.HighTemperature, iconsenabled || _highTemperature);
            SetActive(_descLightIndicators.EmptyBattery, iconsenabled || _emptyBattery);
      
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (_isEngineRunning)
            {
                // Every engine start reruns the 3 second check.
                _coroutine = coroutineService.StartCoroutine(this, InitialCheck(3));
            }
            else
            {
                ForceDisplayIndicators(false);
                coroutineService.StopCoroutine(this , _coroutine);
            }
        }

        /// <summary>
        /// Every icon is gated by the ignition: with the key Off, even true hides them all.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            var enableIcons = state && _keyState != IgnitionState.Off;
            SetActive(_descLightIndicators.ParkingBreak, enableIcons);
            SetActive(_descLightIndicators.Warning, enableIcons);
            SetActive(_descLightIndicators.HighTemperature, enableIcons);
            SetActive(_descLightIndicators.TurtleMode, enableIcons);
            SetActive(_descLightIndicators.Collision, enableIcons);
            SetActive(_descLightIndicators.DeadMan, enableIcons);
            SetActive(_descLightIndicators.BatteryLevel, enableIcons);

        }

        /// <summary>
        /// A null breakdown changes nothing. Active reports raise the count and cleared ones lower
        /// it; at 0 or below, the warning is hidden and the count is clamped. So two failures
        /// cleared in turn go from 2 to 1 (still on), then from 1 to 0 (hidden), and a stray clear
        /// at 0 stays 0.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            Breakdown breakdown = (Breakdown)dataBusObject.Value;

            if (breakdown is null)
            {
                return;
            }
            else
            {
                var active = breakdown.IsBrokenDown;

                if (active)
                {
                    SetActive(_descLightIndicators.Warning, _keyState != IgnitionState.Off);
                    _failuresActive++;
                }
                else
                {
                    _failuresActive--;
                    if (_failuresActive <= 0)
                    {
                        SetActive(_descLightIndicators.Warning, false);
                        _failuresActive = 0;
                    }
                }

                Id breakDownId = breakdown.Id;
                

                // Only these two ids have dedicated lights, and their flags keep those lights on
                // after DisplayIndicators(false); other ids only affect the warning count.
                switch (breakDownId)
                {
                    case Id.EmptyBatteryFailure:

                        SetActive(_descLightIndicators.EmptyBattery, active);
                        _emptyBattery = active;

                        break;

                    case Id.BatteryOverheating:
                        SetActive(_descLightIndicators.HighTemperature, active);
                        _highTemperature = active;

                        break;

                    default:
                        break;
                }
            }

        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_initialChecking)
                return;
            foreach (var id in sprites[dataBusObject.Id])
            {
                var visualState = (bool)dataBusObject.Value && _keyState != IgnitionState.Off;
                SetActive(id, visualState);
            }
        }

        /// <summary>
        /// Waits with Unity's WaitForSeconds, then sets the image to the given visibility
        /// regardless of the ignition.
        /// </summary>
        private IEnumerator DelayedDisplayIcon(Image image ,bool visible, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            SetActive(image, visible);
        }
    }
}
