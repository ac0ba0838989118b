/*
 * Records and plays back the colors of the images listed by an ImageColorDescriptor. The recorder
 * writes the image count as default data. It then writes a full color array on the first frame and
 * whenever any image's color changes. The player reads the count, then reads index/colors entries
 * until an index of -1, and closes the timeline at lastIndex. During Play it applies the colors
 * stored for that frame. Null image slots are recorded as default Color and skipped on playback.
 */
namespace TellaDor.Services.Replay
{
    using TellaDor.Services.Replay.DataTypes;

    using System.IO;
    using UnityEngine;
    
    public class ImageColorPlayer : ReplayBasePlayer<ReplayMultipleColorData>
    {
        private ImageColorDescriptor _descriptor;
        private int _length;

        public override void InitPlayer()
        {
            _descriptor = GetComponent<ImageColorDescriptor>();
        }

        public override void Play(int index)
        {
            // The stored Status array is indexed by image slot, so it must have at least as many
            // entries as the descriptor has images.
            var data = RecordData.Get(index);
            for (int i = 0; i < _descriptor.images.Length; i++)
            {
                if (_descriptor.images[i] != null) 
                { _descriptor.images[i].color = data.Status[i]; }
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // Read as Int16 to match the short written by WriteDefaultData.
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            int index;
            // Entries are read until a -1 index sentinel; each entry's array is sized by the count
            // read above.
            for (index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var recordMultiple = new ReplayMultipleColorData(_length);
                recordMultiple.Read(reader);
                RecordData.Add(index, recordMultiple);
            }
            RecordData.FinishTimeline(lastIndex);
        }

    }


    public class ImageColorRecorder : ReplayBaseRecorder
    {
        private ImageColorDescriptor _descriptor;

        ReplayMultipleColorData value;
        Color[] previousColors;
        Color[] currentColors;

        public override RecorderID ID { get { return RecorderID.IMAGE_COLOR; } }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)_descriptor.images.Length);
        }

        protected override void Init()
        {
            _descriptor = GetComponent<ImageColorDescriptor>();
            // previousColors is allocated here but replaced at the end of Init by a reference to
            // currentColors, so both share one array until ColorChange allocates a new current
            // array.
            currentColors = new Color[_descriptor.images.Length];
            previousColors = new Color[_descriptor.images.Length];
            for (int i = 0; i < _descriptor.images.Length; i++)
            {
                if (_descriptor.images[i] != null)
                {
                    currentColors[i] = _descriptor.images[i].color;
                }
            }
            previousColors = currentColors;
        }

        protected override void DoRecord()
        {
            Color[] Colors = new Color[_descriptor.images.Length];
            for (int i = 0; i < _descriptor.images.Length; i++)
            {
                if (_descriptor.images[i] != null) 
                { Colors[i] = _descriptor.images[i].color; }
            }
            value = new ReplayMultipleColorData (Colors);
            value.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || ColorChange();
        }

        /// <summary>
        /// Reads the current colors into a new array and compares each slot with the previous one
        /// in gamma space. On the first difference it stores the new array as previous and returns
        /// true. For example, if image 1 turns from white to red, the method returns true; on the
        /// next frame, while it is still red, it returns false.
        /// </summary>
        private bool ColorChange() 
        {     
            currentColors = new Color[_descriptor.images.Length];
            for (int i = 0; i < _descriptor.images.Length; i++)
            {
                if (_descriptor.images[i] != null)
                {
                    currentColors[i] = _descriptor.images[i].color;
                }                
            }
            for (int i = 0; i < _descriptor.images.Length; i++)
            {
                if (currentColors[i].gamma != previousColors[i].gamma)
                {
                    previousColors = currentColors;
                    return true;
                }
            }
            return false;
        }

        public override bool ShouldAddRecorder()
        {
            ImageColorDescriptor descriptor = GetComponent<ImageColorDescriptor>();
            // A recorder is added only when the descriptor exists and lists at least one image
            // slot.
            return ObjectUtil.IsNotNull(descriptor) && descriptor.images.Length != 0;           
        }

        public override void DefaultConfiguration()
        {
            // The base defaults run first, so the Rate and memory values set here override them.
            base.DefaultConfiguration();
            this.Rate = 1;
            MemoryReservationInKiloBytes = 1;
        }

    }
}
