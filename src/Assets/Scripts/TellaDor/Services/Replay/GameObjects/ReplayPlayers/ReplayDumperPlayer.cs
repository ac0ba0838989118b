/*
 * Replays the dumper's tipping mechanism from recorded multi-transform frames. InitPlayer builds
 * the transform list in the same order ReplayDumperRecorder uses: dump axis, telescopic cylinder
 * axis, cylinder link, then every piston. LoadData reads the entry count, then index-keyed frames
 * until -1, and Play writes each entry's position and Euler rotation to the transform at the same
 * list position.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private List<Transform> _dumperComponents = new List<Transform>();

        private int _length;

        public override void InitPlayer()
        {
            DumperDescriptor dumper = GetComponent<DumperDescriptor>();
            _dumperComponents.Add(dumper.dumpAxis);
            _dumperComponents.Add(dumper.telescopicCylinder.axis);
            _dumperComponents.Add(dumper.telescopicCylinder.link);
            for (int index = 0; index < dumper.telescopicCylinder.pistons.Length; index++)
            {
                _dumperComponents.Add(dumper.telescopicCylinder.pistons[index].t);
            }
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData frame = RecordData.Get(index);

            for (int j = 0; j < _length; j++)
            {
                _dumperComponents[j].position = frame.Transforms[j].Position;
                _dumperComponents[j].eulerAngles = frame.Transforms[j].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // The count is the list size the recorder wrote; with three pistons it is 6 (three
            // fixed parts plus three pistons), and each frame is sized from it.
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // A value of -1 ends this player's frames; FinishTimeline then receives the caller's
            // last index.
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
            _dumperComponents.Clear();
            _dumperComponents = null;
        }
    }
}
