/*
 * Wraps one float for replay recording. Write stores it as four bytes through BinaryWriter and
 * Read restores it, so both sides must expect exactly one value at this point in the stream.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayFloatData : ReplayBaseData
    {
        public float Value;

        public ReplayFloatData()
        {
        }

        public ReplayFloatData(float value)
        {
            Value = value;
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        /// <summary>
        /// Two decimals in invariant culture, so 3.14159 shows as "3.14" on any locale.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Exact float comparison; GetHashCode uses the same value, so equal instances hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ReplayFloatData data && data.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
