/*
 * Records this object's world position and Euler angles as twenty-four-byte transform entries, on
 * the first frame and on any frame where ReplayUtils.HasMoved reports movement.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayTransformRecorder : ReplayBaseRecorder
    {
        private ReplayTransformData data;

        public override RecorderID ID => RecorderID.TRANSFORM;

        public override bool ShouldAddRecorder()
        {
            return true;
        }

        protected override void Init()
        {
            // Snapshot of the transform at start; DoRecord replaces it with a fresh one on each
            // written frame.
            data = new ReplayTransformData(transform);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.HasMoved(transform) || FirstFrame;
        }

        protected override void DoRecord()
        {
            data = new ReplayTransformData(transform);
            data.Write(Writer);
        }
    }
}
