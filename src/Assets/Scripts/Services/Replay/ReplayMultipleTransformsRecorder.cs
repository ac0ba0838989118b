/*
 * Records the world pose of the transforms listed in a MultipleTransformsDescriptor whenever any
 * of them moves, or on the first frame. Init copies the list, WriteDefaultData writes its count as
 * a 16-bit header for the player, and DoRecord writes a fresh snapshot of every transform by
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.Graphics;

namespace TellaDor.Services.Replay
{
    public class ReplayMultipleTransformsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID
        {
            get { return RecorderID.MULTIPLE_TRANSFORMS; }
        }

        public override bool ShouldAddRecorder()
        {
            return gameObject.GetComponent<MultipleTransformsDescriptor>() != null;
        }

        public override void DefaultConfiguration()
        {
            // Sets rate 15 and a 6000 KB reservation without calling the base configuration first.
            Rate = 15;
            MemoryReservationInKiloBytes = 6000;
        }

        ReplayMultipleTransformData data;

        protected override void DoRecord()
        {
            // Rebuilt on each write so the frame holds the poses at that moment.
            data = new ReplayMultipleTransformData(transforms);
            data.Write(Writer);
            
        }

        protected override bool HasToRecord()
        {
            // A move by any single transform writes the whole set; FirstFrame forces an initial
            // pose.
            return ReplayUtils.AnyHasMoved(transforms) || FirstFrame;
        }

        List<Transform> transforms = new List<Transform>();

        protected override void Init()
        {
            // List order defines each transform's index in every frame; the player copies the same
            // list in the same order.
            foreach (Transform t in GetComponent<MultipleTransformsDescriptor>().transforms)
            {
                transforms.Add(t);
            }
            data = new ReplayMultipleTransformData(transforms);
        }

        protected override void WriteDefaultData()
        {
            // The header is the transform count; the player reads it back to size each frame.
            Writer.Write((short)transforms.Count);
           
        }

        protected override void Dispose()
        {
            // Null-checked so a repeated Dispose does not fail after the list has been released.
            if (ObjectUtil.IsNotNull(transforms))
            {
                transforms.Clear();
                transforms = null;
            }
            base.Dispose();
        }
    }
}
