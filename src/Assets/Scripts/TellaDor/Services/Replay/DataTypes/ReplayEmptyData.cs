/*
 * Replay record that carries no data: Write emits no bytes and Read consumes none.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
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
