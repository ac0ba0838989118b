using System;
using System.Linq;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// One telemetry value made of several bus values: an evaluator makes the float of the values (absent ones are -1),
    /// another its text in the telemetry file.
    /// </summary>
    public class MultipleTelemetryData : TelemetryData
    {
        private readonly DataBusKey[] keys;
        private readonly Func<float, string> toText;
        private readonly Func<float[], float> toValue;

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
            return values.All(value => value == NoValue) ? NoValue : toValue(values);
        }

        public override string ToValueString() => toText(ToValueFloat());

        /// <summary>The value as a position number: 0 none, 1 the first key, 2 the second, ...</summary>
        public static string EvaluatePositionString(float value) => ((int)value).ToString();

        public static string EvaluateSimpleFloatToString(float value) => ToText(value);

        /// <summary>Each key that is on adds its position (1, 2, 4, ...): the first, the second or both (3).</summary>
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

        /// <summary>The position (1, 2, ...) of the last key that is on: a later key has priority over an earlier one.</summary>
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
