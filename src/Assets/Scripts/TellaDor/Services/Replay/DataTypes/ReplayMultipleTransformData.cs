/*
 * Snapshots several Unity transforms, storing the world position and Euler angles of each, and
 * streams the snapshots back to back with no count.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleTransformData : ReplayBaseData
    {
        public List<ReplayTransformData> Transforms = new List<ReplayTransformData>();

        /// <summary>
        /// Creates placeholder entries so Read has slots to fill; length must match what was
        /// written.
        /// </summary>
        public ReplayMultipleTransformData(int length)
        {
            for (int i = 0; i < length; i++)
            {
                Transforms.Add(new ReplayTransformData());
            }
        }

        /// <summary>
        /// Values are copied at construction, so later movement of the transforms is not reflected.
        /// </summary>
        public ReplayMultipleTransformData(List<Transform> transforms)
        {
            foreach (Transform transform in transforms)
            {
                Transforms.Add(new ReplayTransformData(transform));
            }
        }

        public override void Read(BinaryReader reader)
        {
            foreach (ReplayTransformData transform in Transforms)
            {
                transform.Read(reader);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            foreach (ReplayTransformData transform in Transforms)
            {
                transform.Write(writer);
            }
        }

        public override string ToString()
        {
            return "[" + string.Join("; ", Transforms) + "]";
        }

        /// <summary>
        /// Empties the list, after which Read and Write touch no bytes.
        /// </summary>
        public override void Clear()
        {
            Transforms.Clear();
        }
    }
}
