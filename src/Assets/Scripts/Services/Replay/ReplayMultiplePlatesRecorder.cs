/*
 * Records one integer per plate descriptor under this object, the ObjectPositionY of its first
 * transform pivot, and only on the first frame. WriteDefaultData writes the plate count as a
 * 16-bit header, and the player applies these values once to every pivot of each plate.
 */
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.UserInput;

namespace TellaDor.Services.Replay
{
    public class ReplayMultiplePlatesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID
        {
            get { return RecorderID.MULTIPLE_PLATE; }
        }

        private PlateDescriptor[] _descriptors;
        private ReplayMultipleIntData value;


        protected override void WriteDefaultData()
        {
            Writer.Write((short)_descriptors.Length);
        }

        protected override void Init()
        {
            // Child search order sets which index each plate gets; the player relies on the same
            // order.
            _descriptors = GetComponentsInChildren<PlateDescriptor>();
         
        }
        protected override void DoRecord()
        {
            int[] statuses = new int[_descriptors.Length];
            for (int i = 0; i < _descriptors.Length; i++)
            {
                // Only the first pivot is sampled, so each plate's pivots are taken to share one Y
                // value, and at least one pivot is required.
                statuses[i] = _descriptors[i].TransformPivots[0].ObjectPositionY;
            }

            value = new ReplayMultipleIntData(statuses);
            value.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Writes only the first frame, so later plate changes are not recorded.
            return FirstFrame;
        }
        public override bool ShouldAddRecorder()
        {
            // Added only when two or more plate descriptors exist; a single plate gets no recorder
            // of this type.
            return GetComponentsInChildren<PlateDescriptor>().Length > 1;
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // A single one-off frame needs only rate 1 and 1 KB.
            Rate = 1;
            MemoryReservationInKiloBytes = 1;
        }
    }
}
