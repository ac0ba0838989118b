/*
 * Records the dumper's dump axis, telescopic cylinder axis and link, and every piston transform
 * whenever any of them moves or on the first frame. WriteDefaultData writes the component count as
 * a 16-bit header, which ReplayDumperPlayer reads as its per-frame length, so the list order here
 * must stay identical to the player's.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperRecorder : ReplayBaseRecorder
    {
        private List<Transform> _dumperComponents = new List<Transform>();

        private ReplayMultipleTransformData _data;

        public override RecorderID ID => RecorderID.DUMPER_TRANSFORMS;

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<DumperDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            // Rate 6 with a 500 KB reservation overrides the base defaults.
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)_dumperComponents.Count);
        }

        protected override void Init()
        {
            DumperDescriptor dumper = GetComponent<DumperDescriptor>();
            _dumperComponents.Add(dumper.dumpAxis);
            _dumperComponents.Add(dumper.telescopicCylinder.axis);
            _dumperComponents.Add(dumper.telescopicCylinder.link);
            for (int index = 0; index < dumper.telescopicCylinder.pistons.Length; index++)
            {
                _dumperComponents.Add(dumper.telescopicCylinder.pistons[index].t);
            }

            _data = new ReplayMultipleTransformData(_dumperComponents);
        }

        protected override void DoRecord()
        {
            // The snapshot is rebuilt on each write so it reflects the transforms at this frame.
            _data = new ReplayMultipleTransformData(_dumperComponents);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.AnyHasMoved(_dumperComponents) || FirstFrame;
        }

        protected override void Dispose()
        {
            // The guard lets Dispose run again after the list has been nulled.
            if(_dumperComponents != null)
            {
                _dumperComponents.Clear();
                _dumperComponents = null;
            }
            base.Dispose();
        }
    }
}
