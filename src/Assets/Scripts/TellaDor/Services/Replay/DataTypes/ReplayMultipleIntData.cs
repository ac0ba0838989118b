/*
 * Fixed-length int array for replay, four bytes per value; Read needs the same length Write used
 * because no count is stored.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleIntData : ReplayMultipleValueData<int>
    {
        public ReplayMultipleIntData(int length) : base(length)
        {
        }

        public ReplayMultipleIntData(int[] status) : base(status)
        {
        }

        protected override int ReadValue(BinaryReader reader) => reader.ReadInt32();
        protected override void WriteValue(BinaryWriter writer, int value) => writer.Write(value);
    }
}
