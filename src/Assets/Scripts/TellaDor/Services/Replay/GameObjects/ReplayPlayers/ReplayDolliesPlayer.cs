/*
 * Plays back recorded dolly transforms. InitPlayer gathers the transforms from DollyDescriptor in
 * enumeration order, LoadData reads the per-frame count and then frames keyed by index until a -1
 * sentinel, and Play copies each recorded world position and Euler rotation onto the transform at
 * the same index. That order has to match the one ReplayDolliesRecorder captures from the same
 * descriptor.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDolliesPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        private List<Transform> dollies = new List<Transform>();

        private int _length;

        public override void InitPlayer()
        {
            DollyDescriptor dollyDescriptor = GetComponent<DollyDescriptor>();

            foreach (Transform dolly in dollyDescriptor.Dollies)
            {
                dollies.Add(dolly);
            }
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData frame = RecordData.Get(index);

            // The loop runs to the count from the stream, not the list size, so the scene must
            // hold at least that many dollies.
            for (int j = 0; j < _length; j++)
            {
                dollies[j].position = frame.Transforms[j].Position;
                dollies[j].eulerAngles = frame.Transforms[j].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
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
            dollies.Clear();
            dollies = null;
        }
    }
}
