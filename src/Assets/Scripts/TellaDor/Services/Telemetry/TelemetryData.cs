/*
 * Reads one value from the data bus by key and formats it for a telemetry file, together with a
 * fixed column header and a list of BabelSignal entries. ToValueFloat reads the bus and converts
 * the stored object to a float, falling back to NoValue when the key can't be read. ToValueString
 * formats that float with the es-ES culture; for Vector3 types it formats the three components
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryData
    {
        /// <summary>
        /// Sentinel returned for an unreadable key or a null value; vectors fall back to it in all
        /// three components.
        /// </summary>
        public const float NoValue = -1.0f;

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
            // A null params array becomes empty, so GetBabelSignals never yields null.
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
                // es-ES writes decimals with a comma, so the three parts are joined with
                // semicolons: (1.5, 0, 2) gives "1,5;0;2".
                return ToText(position.x) + ";" + ToText(position.y) + ";" + ToText(position.z);
            }

            return ToText(ToValueFloat());
        }

        protected static string ToText(float value) => value.ToString(FileCulture);

        protected static float ToFloat(object value)
        {
            switch (value)
            {
                case null:
                    return NoValue;
                case bool flag:
                    return flag ? 1f : 0f;
                case Vector3 vector:
                    // Vectors collapse to their length: (3, 4, 0) gives 5.
                    return vector.magnitude;
                default:
                    // Other values go through Convert.ToSingle with the invariant culture, so
                    // numeric strings must use a dot; a type it can't convert throws.
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
