using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>One frame of a recorder's data: written to the recording file and read back from it in the same order.</summary>
    public abstract class ReplayBaseData
    {
        public abstract void Read(BinaryReader reader);
        public abstract void Write(BinaryWriter writer);

        public virtual void Clear()
        {
        }
    }
}
