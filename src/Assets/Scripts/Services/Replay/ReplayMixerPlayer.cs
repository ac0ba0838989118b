/*
 * Restores the mixer object's recorded rotation at each replayed frame; InitPlayer has to run
 * before Play so the descriptor is available. No header is read because the recorder writes none.
 */
using TellaDor.Services.Replay.DataTypes;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayMixerPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        MixerDescriptor mixerDescriptor;

        public override void InitPlayer()
        {
            mixerDescriptor = GetComponent<MixerDescriptor>();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {

        }

        public override void Play(int index)
        {
            ReplayTransformData transformData = RecordData.Get(index);

            
            // A frame with a NaN rotation component is skipped and keeps the previous angles; the
            // recorded position is never applied.
            if (!float.IsNaN(transformData.Rotation.x) && !float.IsNaN(transformData.Rotation.y)&& !float.IsNaN(transformData.Rotation.z))
            {
                mixerDescriptor.mixerObj.transform.eulerAngles = transformData.Rotation;
            }
        }
    }
}
