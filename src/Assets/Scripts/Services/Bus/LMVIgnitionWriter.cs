/*
 * Publishes the military LMV ignition controller's battery, key and indicator states and its two
 * LED states on each Write. Several bus keys differ from their source properties: BatteryEnabled
 * comes from TgcEnabled, LedBlink from BlinkCodeEnabled and LedSolen from HeatersBlinking.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class LMVIgnitionWriter : ComponentWriter<MilitaryLMVIgnitionControllerComponent, LMVIgnitionWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BatteryEnabled, component.TgcEnabled);
            bus.Write(DataBusKey.KeyEnabled, component.KeyEnabled);
            bus.Write(DataBusKey.KeyActive, component.KeyActive);
            bus.Write(DataBusKey.KeyInputState, component.KeyInputState);
            bus.Write(DataBusKey.IndicatorsEnabled, component.IndicatorsEnabled);
            bus.Write(DataBusKey.LedBlink, component.BlinkCodeEnabled);
            bus.Write(DataBusKey.LedSolen, component.HeatersBlinking);
        }

        public void Dispose()
        {
            
        }
    }
}
