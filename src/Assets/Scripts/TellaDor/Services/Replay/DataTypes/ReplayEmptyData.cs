using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>A frame that holds nothing: the recorder only says that the frame happened.</summary>
    public class ReplayEmptyData : ReplayBaseData
    {
        public override void Read(BinaryReader reader)
        {
        }

        public override void Write(BinaryWriter writer)
        {
        }
    }
}
