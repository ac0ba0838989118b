/*
 * Restores plate settings from a replay: each plate descriptor under this object gets one recorded
 * integer as the Y position of all its transform pivots. InitPlayer finds the descriptors, creates
 * a PlateCreator for each and initializes them in replay mode. LoadData reads the 16-bit plate
 * count, then index-prefixed frames until -1. Play applies only the first frame it is given and
 * ignores every later call.
 */
using TellaDor.Services.Replay.DataTypes;
using TellaDor.SimulatorModes;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayMultiplePlatesPlayer : ReplayBasePlayer<ReplayMultipleIntData>
    {
        PlateDescriptor[] _descriptors;
        PlateCreator[] _creators;
        /// <summary>
        /// Cleared after the first Play, so any later frame has no effect.
        /// </summary>
        bool _firstFrame = true;
        int _length;


        public override void InitPlayer()
        {
            _descriptors = GetComponentsInChildren<PlateDescriptor>();
            // _creators[i] is used together with _descriptors[i] in Play, so both arrays must list
            // plates in the same order.
            _creators = DescriptorCreators<PlateDescriptor, PlateCreator>.CreateWithChildrens(this.gameObject);
            foreach (PlateCreator creator in _creators)
            {
                creator.InitializeCreator(Mode.Replay);
            }
            
        }

        public override void Play(int index)
        {
            if (!_firstFrame) return;

            ReplayMultipleIntData dt = RecordData.Get(index);

            

            for (int i = 0; i < _descriptors.Length; i++)
            {
                foreach (VehicleTextureDescriptor.MyList t in _descriptors[i].TransformPivots)
                {
                    // One value per plate: every pivot of plate i takes Status[i], and SetSettings
                    // then applies it.
                    t.ObjectPositionY = dt.Status[i];
                }
                _creators[i].SetSettings();
            }
            
            _firstFrame = false;
        }

        /// <summary>
        /// Reads the plate count from the header the recorder writes, used to size each frame.
        /// </summary>
        public override void LoadDefaultData(BinaryReader reader)
        {
             _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Frames are read until the index -1, each with _length integers.
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                
                ReplayMultipleIntData data = new ReplayMultipleIntData(_length);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            //To make sure the last frame is equal to item at index last frame.
            RecordData.FinishTimeline(lastIndex);
        }
    }
}
