/*
 * Replay record of an enum value kept as a 16-bit short, two bytes in the stream.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayEnumData : ReplayBaseData
    {
        public short Value;

        public ReplayEnumData()
        {
        }

        public ReplayEnumData(int value)
        {
            // In an unchecked context the cast keeps only the low 16 bits, so 70000 is stored as
            // 4464.
            Value = (short)value;
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadInt16();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayEnumData data && data.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }
    }
}
