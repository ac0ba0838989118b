/*
 * Records one integer per material descriptor found under this object, its BlockColorElement
 * value, and does so only once. Init gathers the descriptors, WriteDefaultData writes their count
 * as a 16-bit header so playback can size its buffers, and DoRecord writes all values in child
 * order. HasToRecord returns FirstFrame, so only the first recorded frame is stored.
 */
using UnityEngine;
using TellaDor.Graphics;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.UserInput;

namespace TellaDor.Services.Replay
{
    public class ReplayMaterialRecorder : ReplayBaseRecorder
    {

        public override RecorderID ID
        {
            get { return RecorderID.GRAPHICS_MATERIAL; }
        }
        /// <summary>
        /// Filled by Init; WriteDefaultData and DoRecord both read its length, so Init has to run
        /// first.
        /// </summary>
        private TellaDor.Graphics.MaterialDescriptor[] _descriptors;
        private ReplayMultipleIntData value;
        protected override void WriteDefaultData()
        {
            Writer.Write((short)_descriptors.Length);
        }

        protected override void Init()
        {
            _descriptors = GetComponentsInChildren<MaterialDescriptor>();

        }
        protected override void DoRecord()
        {
            // Array index matches the descriptor's position in the child search, and playback
            // relies on that order.
            int[] statuses = new int[_descriptors.Length];
            for (int i = 0; i < _descriptors.Length; i++)
            {
                statuses[i] = _descriptors[i].BlockColorElement;
            }

            value = new ReplayMultipleIntData(statuses);
            value.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Only the first frame is written, so later changes to the colour element are never
            // recorded.
            return FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            MaterialDescriptor[] descriptors = GetComponentsInChildren<MaterialDescriptor>();

            // Needs at least one descriptor in the array and a non-null first entry before the
            // recorder is added.
            return ObjectUtil.IsNotNull(descriptors) && descriptors.Length != 0 && ObjectUtil.IsNotNull(descriptors.First());
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // One sample with a 1 KB reservation suffices, since only a single small frame is ever
            // written.
            Rate = 1;
            MemoryReservationInKiloBytes = 1;
        }
    }
    
    

}
