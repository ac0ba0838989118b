/*
 * Combines several data-bus keys into one telemetry value. Each key is read as a float, or as the
 * no-value marker when absent, and a supplied function reduces the array. Text comes from a
 * supplied formatter. The static helpers are ready-made formatters and reducers.
 */
using System;
using System.Linq;

namespace TellaDor.Services.Telemetry
{
    public class MultipleTelemetryData : TelemetryData
    {
        private readonly DataBusKey[] keys;
        private readonly Func<float, string> toText;
        private readonly Func<float[], float> toValue;

        /// <summary>
        /// The first key doubles as the base class's key, so keys must not be empty.
        /// </summary>
        public MultipleTelemetryData(IDataBusService bus, DataBusKey[] keys, string header, Func<float, string> toText, Func<float[], float> toValue, params BabelSignal[] babelSignals)
            : base(bus, keys[0], header, typeof(float), babelSignals)
        {
            this.keys = keys;
            this.toText = toText;
            this.toValue = toValue;
        }

        public override float ToValueFloat()
        {
            float[] values = keys.Select(key => bus.TryRead(key, out DataBusObject data) ? ToFloat(data.Value) : NoValue).ToArray();
            // The result is NoValue only when every key is missing; otherwise the reducer sees
            // NoValue entries for the missing keys.
            return values.All(value => value == NoValue) ? NoValue : toValue(values);
        }

        public override string ToValueString() => toText(ToValueFloat());

        public static string EvaluatePositionString(float value) => ((int)value).ToString();

        public static string EvaluateSimpleFloatToString(float value) => ToText(value);

        /// <summary>
        /// Sets bit i for each positive value; for example, [1, 0, 3] gives 1 + 4 = 5.
        /// </summary>
        public static float EvaluatAsIncrementalValueDependingOnPosition(float[] values)
        {
            float result = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] > 0)
                {
                    result += 1 << i;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the 1-based position of the last positive value, or 0; for example, [1, 0, 3, 0]
        /// gives 3.
        /// </summary>
        public static float EvaluatAsIncrementalValueDependingOnPositionPriority(float[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
            {
                if (values[i] > 0)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        public static float EvaluatAsHigherValue(float[] values) => values.Max();
    }
}
