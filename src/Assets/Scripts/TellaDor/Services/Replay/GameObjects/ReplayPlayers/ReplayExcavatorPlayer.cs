/*
 * Replays an excavator's boom, arm, bucket, swing, cylinders and bellcrank from recorded
 * multi-transform frames. InitPlayer lists 17 transforms from ExcavatorDescriptor in exactly the
 * order ReplayExcavatorRecorder records them, LoadData reads the entry count and then index-keyed
 * frames until -1, and Play copies each entry's world position and Euler rotation onto the
 * transform at the same position. Reordering the list on either side makes recorded values land on
 * the wrong parts.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayExcavatorPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private List<Transform> _excavatorComponents = new List<Transform>();

        private int _length;

        public override void InitPlayer()
        {
            ExcavatorDescriptor excavator = GetComponent<ExcavatorDescriptor>();
            // The list position is the key into each frame: entry 0 goes to the boom axis and
            // entry 16 to the bellcrank bucket link.
            _excavatorComponents.Add(excavator.boomAxis);
            _excavatorComponents.Add(excavator.bucketAxis);
            _excavatorComponents.Add(excavator.armAxis);
            _excavatorComponents.Add(excavator.swingAxis);
            _excavatorComponents.Add(excavator.boomCylinder.axis);
            _excavatorComponents.Add(excavator.boomCylinder.piston);
            _excavatorComponents.Add(excavator.boomCylinder.link);
            _excavatorComponents.Add(excavator.armCylinder.axis);
            _excavatorComponents.Add(excavator.armCylinder.piston);
            _excavatorComponents.Add(excavator.armCylinder.link);
            _excavatorComponents.Add(excavator.bucketCylinder.axis);
            _excavatorComponents.Add(excavator.bucketCylinder.piston);
            _excavatorComponents.Add(excavator.bucketCylinder.link);
            _excavatorComponents.Add(excavator.bellcrank.axis);
            _excavatorComponents.Add(excavator.bellcrank.front);
            _excavatorComponents.Add(excavator.bellcrank.bucketAxis);
            _excavatorComponents.Add(excavator.bellcrank.bucketLink);
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData frame = RecordData.Get(index);

            // The bound comes from the stream header; a count above 17 would index past this list.
            for (int j = 0; j < _length; j++)
            {
                _excavatorComponents[j].position = frame.Transforms[j].Position;
                _excavatorComponents[j].eulerAngles = frame.Transforms[j].Rotation;
            }
        }
        public override void LoadDefaultData(BinaryReader reader)
        {
            // For recordings made by ReplayExcavatorRecorder this reads 17.
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Each Int32 is a frame index; -1 ends the frames.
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
