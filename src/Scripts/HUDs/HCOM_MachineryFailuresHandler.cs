/*
 * Drives a panel of machinery failure warning images from data bus keys. For each image the
 * descriptor actually supplies, InitDict pairs it with a failure key through AddSprite, and
 * SubscribeToBus registers ApplyOnPanel for changes on that same key. UnsubscribeToBus removes
 * exactly those handlers. All three methods read the descriptor stored by InitializeComponent, so
 * it must run first. Images left null in the descriptor get neither a pairing nor a subscription,
 * so changes on their keys are ignored here.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_MachineryFailuresHandler : GenericPanelHandler
    {
        /// <summary>
        /// Typed view of the descriptor passed to InitializeComponent. It is null until then, and
        /// every other method here reads it.
        /// </summary>
        private HDES_MachineryFailures _descriptor;

        /// <summary>
        /// The cast throws InvalidCastException if given a descriptor of another type. _descriptor
        /// is assigned before the base initializer runs, so if the base calls InitDict or the
        /// subscription methods, they find it set. Initialized is raised only after the base call
        /// returns.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_MachineryFailures)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Each null check keeps a missing image from being paired with a key. Several images sit
        /// under keys with different names: TransmissionOilTemperature uses
        /// LowTransmissionOilTemperature, FuelLevel uses NoFuel and Warning uses EngineFailure.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.CoolingLiquidOverheating != null)
            {
                AddSprite(DataBusKey.HighCoolingLiquidTemperature, _descriptor.CoolingLiquidOverheating);
            }

            if (_descriptor.TransmissionOilTemperature != null)
            {
                AddSprite(DataBusKey.LowTransmissionOilTemperature, _descriptor.TransmissionOilTemperature);
            }

            if (_descriptor.EngineOilPressure != null)
            {
                AddSprite(DataBusKey.LowMotorOilPressure, _descriptor.EngineOilPressure);
            }

            if (_descriptor.EngineOilTemperature != null)
            {
                AddSprite(DataBusKey.HighMotorOilTemperature, _descriptor.EngineOilTemperature);
            }

            if (_descriptor.FuelLevel != null)
            {
                AddSprite(DataBusKey.NoFuel, _descriptor.FuelLevel);
            }
            
            // EngineOverHeating sits at a different position here than in the subscription
            // methods. Each check is independent, so the order does not change which keys are
            // handled.
            if (_descriptor.EngineOverHeating != null)
            {
                AddSprite(DataBusKey.Overheating, _descriptor.EngineOverHeating);
            }

            if (_descriptor.HydraulicOilTemp != null)
            {
                AddSprite(DataBusKey.HighHydraulicOilTemperature, _descriptor.HydraulicOilTemp);
            }
            
            if (_descriptor.Battery != null)
            {
                AddSprite(DataBusKey.BatteryFailure, _descriptor.Battery);
            }

            if (_descriptor.TransmissionFailure != null)
            {
                AddSprite(DataBusKey.TransmissionBroken, _descriptor.TransmissionFailure);
            }
            
            if (_descriptor.Warning != null)
            {
                AddSprite(DataBusKey.EngineFailure, _descriptor.Warning);
            }
        }

        protected override void SubscribeToBus()
        {
            // The base subscriptions are made first. The per-image guards below mirror InitDict,
            // so a key is listened to only when it has an image to switch.
            base.SubscribeToBus();
            
            if (_descriptor.CoolingLiquidOverheating != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.HighCoolingLiquidTemperature, ApplyOnPanel);
            }

            if (_descriptor.TransmissionOilTemperature != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.LowTransmissionOilTemperature, ApplyOnPanel);
            }

            if (_descriptor.EngineOilPressure != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            }

            if (_descriptor.EngineOilTemperature != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.HighMotorOilTemperature, ApplyOnPanel);
            }

            if (_descriptor.FuelLevel != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.NoFuel, ApplyOnPanel);
            }
            
            if (_descriptor.HydraulicOilTemp != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.HighHydraulicOilTemperature, ApplyOnPanel);
            }
            
            if (_descriptor.Battery != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            }

            if (_descriptor.TransmissionFailure != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.TransmissionBroken, ApplyOnPanel);
            }
            
            if (_descriptor.EngineOverHeating != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.Overheating, ApplyOnPanel);
            }
            
            if (_descriptor.Warning != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.EngineFailure, ApplyOnPanel);
            }
        }

        protected override void UnsubscribeToBus()
        {
            // Each guard here must match its counterpart in SubscribeToBus. Otherwise a subscribed
            // ApplyOnPanel handler would be left on the bus, or a removal would be attempted for
            // one never added.
            base.UnsubscribeToBus();

            if (_descriptor.CoolingLiquidOverheating != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.HighCoolingLiquidTemperature, ApplyOnPanel);
            }

            if (_descriptor.TransmissionOilTemperature != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.LowTransmissionOilTemperature, ApplyOnPanel);
            }

            if (_descriptor.EngineOilPressure != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            }

            if (_descriptor.EngineOilTemperature != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.HighMotorOilTemperature, ApplyOnPanel);
            }

            if (_descriptor.FuelLevel != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.NoFuel, ApplyOnPanel);
            }
            
            if (_descriptor.HydraulicOilTemp != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.HighHydraulicOilTemperature, ApplyOnPanel);
            }
            
            if (_descriptor.Battery != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            }

            if (_descriptor.TransmissionFailure != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.TransmissionBroken, ApplyOnPanel);
            }
            
            if (_descriptor.EngineOverHeating != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.Overheating, ApplyOnPanel);
            }
            
            if (_descriptor.Warning != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.EngineFailure, ApplyOnPanel);
            }
        }
    }
}
