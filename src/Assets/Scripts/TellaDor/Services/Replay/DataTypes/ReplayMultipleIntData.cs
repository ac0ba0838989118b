using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>Several integers in one frame; their count is the recorder's default data.</summary>
    public class ReplayMultipleIntData : ReplayBaseData
    {
        public int[] Status;

        public ReplayMultipleIntData(int length)
        {
            Status = new int[length];
        }

        public ReplayMultipleIntData(int[] status)
        {
            Status = status;
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < Status.Length; i++)
            {
                Status[i] = reader.ReadInt32();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            foreach (int status in Status)
            {
                writer.Write(status);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayMultipleIntData data && data.Status.SequenceEqual(Status);
        }

        public override int GetHashCode()
        {
            return Status.Length;
        }
    }
}
