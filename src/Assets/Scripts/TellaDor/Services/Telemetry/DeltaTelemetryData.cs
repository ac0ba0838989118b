/*
 * Reports how fast a data-bus value changes, in units per second of game time, from the value and
 * time of the previous read.
 */
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    public class DeltaTelemetryData : TelemetryData
    {
        private float lastValue = NoValue;
        private float lastTime;

        public DeltaTelemetryData(IDataBusService bus, DataBusKey key, string header) : base(bus, key, header, typeof(float))
        {
        }

        public override float ToValueFloat()
        {
            float value = base.ToValueFloat();
            float time = Time.time;
            // The first read, a missing value on either side, or no elapsed time gives 0. For
            // example, 10 then 14 read 0.5 s apart gives 8. Every call stores the value and time,
            // so a second read in the same frame gives 0.
            float delta = lastValue == NoValue || value == NoValue || time <= lastTime ? 0f : (value - lastValue) / (time - lastTime);
            lastValue = value;
            lastTime = time;
            return delta;
        }
    }
}
