/*
 * Records the dumper bucket's transform whenever it moves, sits at the world origin, or on the
 * first frame, reading the bucket from DumperVPPDescriptor. No header is written, matching the
 * player, which reads none.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDumperBucketRotationRecorder : ReplayBaseRecorder
    {
        private Transform bucketTransform;
        ReplayTransformData data;

        public override RecorderID ID => RecorderID.DUMPER_BUCKET_TRANSFORM;

        protected override void WriteDefaultData()
        {
        }

        protected override void Init()
        {
            bucketTransform = GetComponent<DumperVPPDescriptor>().BucketTransform;
            data = new ReplayTransformData(bucketTransform);
        }

        protected override void Dispose()
        {
            base.Dispose();
        }

        protected override void DoRecord()
        {
            data = new ReplayTransformData(bucketTransform);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.HasMoved(bucketTransform) || IsAtZero() || FirstFrame;
        }

        private bool IsAtZero()
        {
            // True when the bucket lies within 0.00001 units of the world origin, so such frames
            // are recorded even without movement.
            return Vector3.Distance(Vector3.zero, bucketTransform.position) < 1e-05f;
        }

        public override bool ShouldAddRecorder()
        {
            // Relies on Unity's object-to-bool conversion, which is true when the component
            // exists.
            return GetComponent<DumperVPPDescriptor>();
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();

            MemoryReservationInKiloBytes = 6000;

            // Vehicles with SMKTrafficVehicleGraphicsDescriptor use Rate 7 and a smaller 2000 KB
            // reservation instead of 6000.
            if (ObjectUtil.IsNotNull(GetComponent<SMKTrafficVehicleGraphicsDescriptor>()))
            {
                Rate = 7;
                MemoryReservationInKiloBytes = 2000;
            }


        }
    }
}
