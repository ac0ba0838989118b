/*
 * Replays a dumper bucket's recorded rotation onto the bucket transform found through
 * DumperVPPDescriptor; no header data is read, matching the recorder's empty default write.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperBucketRotationPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        private Transform bucketTransform;

        public override void InitPlayer()
        {
            bucketTransform = GetComponent<DumperVPPDescriptor>().BucketTransform;
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            ReplayTransformData frame = RecordData.Get(index);

            // Frames with any NaN angle are skipped, leaving the previous rotation in place;
            // position is never applied.
            if (!float.IsNaN(frame.Rotation.x) && !float.IsNaN(frame.Rotation.y) && !float.IsNaN(frame.Rotation.z))
            {
                bucketTransform.eulerAngles = frame.Rotation;
            }

        }
    }
}
