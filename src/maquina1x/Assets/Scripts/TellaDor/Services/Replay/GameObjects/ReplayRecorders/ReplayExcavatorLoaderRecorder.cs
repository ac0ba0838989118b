/*
 * Records an excavator loader's 17 articulated transforms whenever any of them moves.
 * WriteDefaultData writes the component count as a 16-bit header that ReplayExcavatorLoaderPlayer
 * reads as its per-frame length, and each DoRecord writes a fresh snapshot of every position and
 * rotation in list order.
 */
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayExcavatorLoaderRecorder : ReplayBaseRecorder
    {
        private List<Transform> _excavatorComponents = new List<Transform>();

        private ReplayMultipleTransformData _data;

        public override RecorderID ID => RecorderID.EXCAVATOR_LOADER_TRANSFORMS;

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<ExcavatorLoaderDescriptor>());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            // Rate 6 and a 500 KB reservation override the base defaults.
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)_excavatorComponents.Count);
        }

        protected override void Init()
        {
            ExcavatorLoaderDescriptor excavatorLoader = GetComponent<ExcavatorLoaderDescriptor>();
            // The order here must match ReplayExcavatorLoaderPlayer.InitPlayer entry for entry:
            // boom, rear bucket, front bucket, arm and swing axes, then axis, piston and link for
            // each of the four cylinders.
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

            _data = new ReplayMultipleTransformData(_excavatorComponents);
        }

        protected override void DoRecord()
        {
            // The snapshot is rebuilt at write time so it reflects the current frame rather than
            // Init.
            _data = new ReplayMultipleTransformData(_excavatorComponents);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Only movement reported by ReplayUtils.AnyHasMoved triggers a write; FirstFrame is
            // not consulted, so a loader that never moves writes no frames.
            return ReplayUtils.AnyHasMoved(_excavatorComponents);
        }

        protected override void Dispose()
        {
            // The guard keeps a second Dispose from touching the nulled list.
            if (_excavatorComponents != null)
            {
                _excavatorComponents.Clear();
                _excavatorComponents = null;
            }
            base.Dispose();
        }
    }
}
