/*
 * Fixed-length float array for replay, four bytes per value. The parameterless constructor gives
 * an empty array, so Read and Write do nothing on it.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleFloatData : ReplayMultipleValueData<float>
    {
        public ReplayMultipleFloatData() : base(0)
        {
        }

        public ReplayMultipleFloatData(int length) : base(length)
        {
        }

        public ReplayMultipleFloatData(float[] status) : base(status)
        {
        }

        protected override float ReadValue(BinaryReader reader) => reader.ReadSingle();
        protected override void WriteValue(BinaryWriter writer, float value) => writer.Write(value);
    }
}
