/*
 * Replays world positions and rotations for the transforms listed in a
 * MultipleTransformsDescriptor. InitPlayer copies that list in order, LoadData reads the 16-bit
 * count header, then index-prefixed frames until -1, and closes the timeline at lastIndex. Play
 * sets each transform from the stored frame by index.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;

namespace TellaDor.Services.Replay
{
    public class ReplayMultipleTransformsPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        /// <summary>
        /// Must list the same transforms in the same order as when recording, since frames hold
        /// values by index only.
        /// </summary>
        List<Transform> transforms = new List<Transform>();
        int length;

        public override void InitPlayer()
        {
            foreach (Transform t in GetComponent<MultipleTransformsDescriptor>().transforms)
            {
                transforms.Add(t);
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            length = reader.ReadInt16();
        }

        public override void Play(int index)
        {
            ReplayMultipleTransformData rd = RecordData.Get(index);

            // Loops over the recorded count, so the descriptor's list must hold at least that many
            // transforms.
            for (int i = 0; i < length; i++)
            {
                transforms[i].position = rd.Transforms[i].Position;
                transforms[i].eulerAngles = rd.Transforms[i].Rotation;
            }
        }
        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Each frame is prefixed by a 32-bit frame index; -1 ends the sequence.
            for (int index = reader.ReadInt32(); index != -1; index = reader.ReadInt32())
            {
                ReplayMultipleTransformData data = new ReplayMultipleTransformData(length);
                data.Read(reader);
                RecordData.Add(index, data);
            }
            //To make sure the last frame is equal to item at index last frame.
            RecordData.FinishTimeline(lastIndex);
        }

      /// <summary>
      /// Sets the list to null, so Play must not be called after destruction.
      /// </summary>
      protected override void DoDestroy()
        {
            transforms.Clear();
            transforms = null;
        }
    }
}
