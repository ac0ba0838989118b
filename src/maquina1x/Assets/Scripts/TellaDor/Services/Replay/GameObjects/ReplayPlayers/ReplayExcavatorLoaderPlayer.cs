/*
 * Replays an excavator loader's boom, arm, front and rear bucket, swing and four hydraulic
 * cylinders from recorded multi-transform frames. InitPlayer lists 17 transforms from
 * ExcavatorLoaderDescriptor in the same order ReplayExcavatorLoaderRecorder records them, LoadData
 * reads the entry count and then index-keyed frames until -1, and Play copies each entry's world
 * position and Euler rotation onto the transform at the same list position.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayExcavatorLoaderPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private List<Transform> _excavatorComponents = new List<Transform>();

        private int _length;

        public override void InitPlayer()
        {
            ExcavatorLoaderDescriptor excavatorLoader = GetComponent<ExcavatorLoaderDescriptor>();
            // Entry order is the frame layout: index 0 is the boom axis, 1 and 2 the rear and
            // front bucket axes, and each cylinder adds axis, piston and link in that order,
            // ending at index 16.
            _excavatorComponents.Add(excavatorLoader.boomAxis);
            _excavatorComponents.Add(excavatorLoader.rearBucketAxis);
            _excavatorComponents.Add(excavatorLoader.frontBucketAxis);
            _excavatorComponents.Add(excavatorLoader.armAxis);
            _excavatorComponents.Add(excavatorLoader.swingAxis);
            _excavatorComponents.Add(excavatorLoader.boomToArmUpCylinder.axis);
            _excavatorComponents.Add(excavatorLoader.boomToArmUpCylinder.piston);
            _excavatorComponents.Add(excavatorLoader.boomToArmUpCylinder.link);
            _excavatorComponents.Add(excavatorLoader.boomToArmDownCylinder.axis);
            _excavatorComponents.Add(excavatorLoader.boomToArmDownCylinder.piston);
            _excavatorComponents.Add(excavatorLoader.boomToArmDownCylinder.link);
            _excavatorComponents.Add(excavatorLoader.boomToSwingCylinder.axis);
            _excavatorComponents.Add(excavatorLoader.boomToSwingCylinder.piston);
            _excavatorComponents.Add(excavatorLoader.boomToSwingCylinder.link);
            _excavatorComponents.Add(excavatorLoader.bucketToBoomCylinder.axis);
            _excavatorComponents.Add(excavatorLoader.bucketToBoomCylinder.piston);
            _excavatorComponents.Add(excavatorLoader.bucketToBoomCylinder.link);
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData frame = RecordData.Get(index);

            // Uses the count from the stream; the recorder writes its own list size, 17, so the
            // two lists must stay the same length.
            for (int j = 0; j < _length; j++)
            {
                _excavatorComponents[j].position = frame.Transforms[j].Position;
                _excavatorComponents[j].eulerAngles = frame.Transforms[j].Rotation;
            }
        }
        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Each Int32 is a frame index; -1 ends this player's frames before FinishTimeline
            // receives the caller's last index.
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                ReplayMultipleTransformData data = new ReplayMultipleTransformData(_length);
                data.Read(reader);
                RecordData.Add(index, data);
            }

            RecordData.FinishTimeline(lastIndex);
        }

        protected override void DoDestroy()
        {
            _excavatorComponents.Clear();
            _excavatorComponents = null;
        }
    }
}
