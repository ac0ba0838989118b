using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// A telemetry value read from the data bus: its header in the telemetry file, its value as a float (-1 when no one
    /// has written its key) and as the file's text, and the Babel board's outputs that it is sent to.
    /// </summary>
    public class TelemetryData
    {
        public const float NoValue = -1.0f;

        /// <summary>The telemetry files' culture, which ReplayTelemetryService reads them back with.</summary>
        protected static readonly CultureInfo FileCulture = new CultureInfo("es-ES");

        protected readonly IDataBusService bus;
        private readonly DataBusKey key;
        private readonly string header;
        private readonly Type type;
        private readonly BabelSignal[] babelSignals;

        public TelemetryData(IDataBusService bus, DataBusKey key, string header, Type type, params BabelSignal[] babelSignals)
        {
            this.bus = bus;
            this.key = key;
            this.header = header;
            this.type = type;
            this.babelSignals = babelSignals ?? new BabelSignal[0];
        }

        public string ToHeaderString() => header;

        public IEnumerable<BabelSignal> GetBabelSignals() => babelSignals;

        public virtual float ToValueFloat()
        {
            return bus.TryRead(key, out DataBusObject data) ? ToFloat(data.Value) : NoValue;
        }

        public virtual string ToValueString()
        {
            if (type == typeof(Vector3))
            {
                Vector3 position = bus.TryRead(key, out DataBusObject data) ? (Vector3)data.Value : new Vector3(NoValue, NoValue, NoValue);
                return ToText(position.x) + ";" + ToText(position.y) + ";" + ToText(position.z);
            }

            return ToText(ToValueFloat());
        }

        protected static string ToText(float value) => value.ToString(FileCulture);

        /// <summary>A bus value as a float: true is 1, false 0, an enum its number, a vector its length.</summary>
        protected static float ToFloat(object value)
        {
            switch (value)
            {
                case null:
                    return NoValue;
                case bool flag:
                    return flag ? 1f : 0f;
                case Vector3 vector:
                    return vector.magnitude;
                default:
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
