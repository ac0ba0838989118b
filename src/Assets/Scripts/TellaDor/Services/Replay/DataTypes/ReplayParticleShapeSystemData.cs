/*
 * Records one particle system's emission flags and its shape's position and scale for replay, as
 * two bool bytes followed by six floats, twenty-six bytes in all. Read pulls the values back in
 * exactly the order Write emits them, so any new field must go in the same place in both. The
 * nested class wraps a fixed-length list of these records through the generic list base, so
 * several shapes stream back to back with no count.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayParticleShapeSystemData : ReplayBaseData
    {
        public bool EmissionEnabled;
        public bool IsEmitting;
        public Vector3 ShapePosition;
        public Vector3 ShapeScale;

        public ReplayParticleShapeSystemData()
        {
        }

        public ReplayParticleShapeSystemData(bool emissionEnabled, bool isEmitting, Vector3 shapePosition, Vector3 shapeScale)
        {
            EmissionEnabled = emissionEnabled;
            IsEmitting = isEmitting;
            ShapePosition = shapePosition;
            ShapeScale = shapeScale;
        }

        public override void Read(BinaryReader reader)
        {
            EmissionEnabled = reader.ReadBoolean();
            IsEmitting = reader.ReadBoolean();
            // Each axis is read in argument order, x then y then z, matching the loop in Write.
            ShapePosition = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            ShapeScale = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(EmissionEnabled);
            writer.Write(IsEmitting);
            // Position first, then scale; changing this order would break Read.
            foreach (Vector3 v in new[] { ShapePosition, ShapeScale })
            {
                writer.Write(v.x);
                writer.Write(v.y);
                writer.Write(v.z);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayParticleShapeSystemData data && data.EmissionEnabled == EmissionEnabled && data.IsEmitting == IsEmitting
                && data.ShapePosition == ShapePosition && data.ShapeScale == ShapeScale;
        }

        public override int GetHashCode()
        {
            // Hashes only the position; objects that are equal by Equals have equal positions.
            return ShapePosition.GetHashCode();
        }

        public override string ToString()
        {
            // Shape vectors are left out of the text; for example, enabled and emitting gives
            // "emission on, playing".
            return (EmissionEnabled ? "emission on" : "emission off") + (IsEmitting ? ", playing" : "");
        }

        public class ReplayMultipleParticleShapeSystemsData : ReplayMultipleData<ReplayParticleShapeSystemData>
        {
            public ReplayMultipleParticleShapeSystemsData()
            {
            }

            public ReplayMultipleParticleShapeSystemsData(int length) : base(length)
            {
            }

            public ReplayMultipleParticleShapeSystemsData(List<ReplayParticleShapeSystemData> data, bool copy) : base(data, copy)
            {
            }

            /// <summary>
            /// Exposes the live list, so edits change what Write emits.
            /// </summary>
            public List<ReplayParticleShapeSystemData> ReplayParticleShapeSystemsData => Items;
        }
    }
}
