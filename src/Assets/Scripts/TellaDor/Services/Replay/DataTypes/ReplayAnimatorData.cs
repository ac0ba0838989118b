/*
 * Replay record of an animator's velocity and playing flag, stored as a float and then a one-byte
 * bool.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayAnimatorData : ReplayBaseData
    {
        public float Velocity;
        public bool IsPlaying;

        public ReplayAnimatorData()
        {
        }

        public ReplayAnimatorData(float velocity, bool isPlaying)
        {
            Velocity = velocity;
            IsPlaying = isPlaying;
        }

        public override void Read(BinaryReader reader)
        {
            Velocity = reader.ReadSingle();
            IsPlaying = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Velocity);
            writer.Write(IsPlaying);
        }

        public override bool Equals(object obj)
        {
            // Velocity is compared exactly, so values that differ only in the last bit count as
            // different records.
            return obj is ReplayAnimatorData data && data.Velocity == Velocity && data.IsPlaying == IsPlaying;
        }

        public override int GetHashCode()
        {
            // Equal records give equal hashes, since both compared fields enter the XOR.
            return Velocity.GetHashCode() ^ IsPlaying.GetHashCode();
        }
    }
}
