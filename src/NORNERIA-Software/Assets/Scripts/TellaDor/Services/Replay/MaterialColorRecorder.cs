/*
 * Plays back recorded material colors for a MaterialColorDescriptor. It reads the same format as
 * the image color player: a short count, then index/color-array entries up to a -1 index. Play
 * sets "_Color" on the first renderer's material from Status[0] and "_EmissionColor" on the second
 * renderer's material from Status[1]. It therefore needs at least two renderers and two recorded
 * colors.
 */
namespace TellaDor.Services.Replay
{
    using TellaDor.Services.Replay.DataTypes;

    using System.IO;
    using UnityEngine;

    public class MaterialColorPlayer : ReplayBasePlayer<ReplayMultipleColorData>
    {
        MaterialColorDescriptor _descriptor;
        int _length;

        public override void InitPlayer()
        {
            _descriptor = GetComponent<MaterialColorDescriptor>();
        }

        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            // Renderer.material returns an instance of the material for that renderer, so shared
            // materials are not changed.
            _descriptor.renderers[0].material.SetColor("_Color", data.Status[0]);
            _descriptor.renderers[1].material.SetColor("_EmissionColor", data.Status[1]);
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            int index;
            for (index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                var recordMultiple = new ReplayMultipleColorData(_length);
                recordMultiple.Read(reader);
                RecordData.Add(index, recordMultiple);
            }
            RecordData.FinishTimeline(lastIndex);
        }     
    }
}
