/*
 * Records dolly transforms for replay whenever any dolly moves and on the first frame. Init
 * collects the transforms from DollyDescriptor, WriteDefaultData writes their count as a 16-bit
 * header that ReplayDolliesPlayer reads back as its per-frame length, and each DoRecord writes a
 * fresh snapshot of all positions and rotations.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDolliesRecorder : ReplayBaseRecorder
    {
        private List<Transform> dollies = new List<Transform>();

        private ReplayMultipleTransformData _data;

        public override RecorderID ID => RecorderID.DOLLY_TRANSFORMS;

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<DollyDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            // Rate 7 with a 6000 KB reservation replaces whatever base.DefaultConfiguration set.
            Rate = 7;
            MemoryReservationInKiloBytes = 6000;
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)dollies.Count);
        }

        protected override void Init()
        {
            DollyDescriptor dollyDescriptor = GetComponent<DollyDescriptor>();

            foreach(Transform dolly in dollyDescriptor.Dollies)
            {
                dollies.Add(dolly);
            }

            _data = new ReplayMultipleTransformData(dollies);
        }

        protected override void DoRecord()
        {
            // A new snapshot is taken at write time so the stream holds the current transforms,
            // not those captured in Init.
            _data = new ReplayMultipleTransformData(dollies);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.AnyHasMoved(dollies) || FirstFrame;
        }

        protected override void Dispose()
        {
            if (dollies != null)
            {
                dollies.Clear();
                dollies = null;
            }
            base.Dispose();
        }
    }
}
