/*
 * Replay record of one flag, written as a single byte.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayBoolData : ReplayBaseData
    {
        public bool Status;

        public ReplayBoolData()
        {
        }

        public ReplayBoolData(bool status)
        {
            Status = status;
        }

        public override void Read(BinaryReader reader)
        {
            Status = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Status);
        }

        public override string ToString()
        {
            // Prints True or False.
            return Status.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayBoolData data && data.Status == Status;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which compares Status alone.
            return Status.GetHashCode();
        }
    }
}
