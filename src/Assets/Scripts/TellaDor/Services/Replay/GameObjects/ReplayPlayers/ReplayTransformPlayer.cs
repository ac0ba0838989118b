/*
 * Reads transform entries through the base loader and, on every Play call, applies the entry's
 * world position and Euler angles to this object's transform, without skipping repeats.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayTransformPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        public override void InitPlayer()
        {
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            ReplayTransformData frame = RecordData.Get(index);
            transform.position = frame.Position;
            transform.eulerAngles = frame.Rotation;
        }
    }
}
