/*
 * Wraps one int for replay recording, written and read as four bytes in BinaryWriter format.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayIntData : ReplayBaseData
    {
        public int Value;

        public ReplayIntData()
        {
        }

        public ReplayIntData(int value)
        {
            Value = value;
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public override string ToString()
        {
            // Formats with the current culture, unlike the float wrapper's invariant text.
            return Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayIntData data && data.Value == Value;
        }

        public override int GetHashCode()
        {
            // The value itself is the hash, consistent with Equals.
            return Value;
        }
    }
}
