/*
 * Serializes deformable-terrain replay frames as tiles of compressed vertex integers, both one
 * tile at a time and as a fixed-size group of tiles. A single tile is stored as a 16-bit count
 * followed by that many 32-bit integers, and Read mirrors Write field for field. The group's Write
 * emits its own 16-bit tile count before the tiles, but its Read consumes no count and reads
 * exactly the number of tiles set at construction. A reader must therefore take the count from the
 * stream itself and construct the group with it before calling Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayDeformableTerrainData : ReplayBaseData
    {
        /// <summary>
        /// Stored as-is; the constructor keeps the caller's array rather than a copy, so later
        /// edits to that array show up here.
        /// </summary>
        public int[] VertexesCompressed;

        public ReplayDeformableTerrainData(int[] vertexesCompressed)
        {
            VertexesCompressed = vertexesCompressed;
        }

        public ReplayDeformableTerrainData() { }

        /// <summary>
        /// The count is widened from a 16-bit value, so only arrays of up to 32767 entries survive
        /// a Write and Read round trip unchanged.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            int length = reader.ReadInt16();
            int[] data = new int[length];

            for (int i = 0; i < length; i++)
            {
                data[i] = reader.ReadInt32();
            }

            VertexesCompressed = data;
        }

        public override void Write(BinaryWriter writer)
        {
            // For a one-dimensional array GetLength(0) equals Length; for example, 3 entries
            // produce the short 3 and then 12 bytes of integers.
            int length = VertexesCompressed.GetLength(0);
            writer.Write((short)length);
            for (int i = 0; i < length; i++)
            {
                writer.Write(VertexesCompressed[i]);
            }
        }

        /// <summary>
        /// After Clear, Write and Equals need a new array assigned first, because both read
        /// VertexesCompressed.Length.
        /// </summary>
        public override void Clear()
        {
            VertexesCompressed = null;
        }

        /// <summary>
        /// Equality means the same length and the same integer at every index; any object that is
        /// not of this type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplayDeformableTerrainData data = obj as ReplayDeformableTerrainData;
            if (ObjectUtil.IsNull(data))
                return false;

            if (VertexesCompressed.Length != data.VertexesCompressed.Length)
                return false;

            for (int i = 0; i < data.VertexesCompressed.Length; i++)
            {
                if (VertexesCompressed[i] != data.VertexesCompressed[i])
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Groups tile data so a whole set of tiles can be written and compared as one replay frame.
    /// </summary>
    public class ReplayMultipleDeformableTerrainData : ReplayBaseData
    {

        public List<ReplayDeformableTerrainData> Tiles = new List<ReplayDeformableTerrainData>();

        /// <summary>
        /// Tile count used by Read and Equals; the parameterless constructor leaves it at 0, so
        /// Read then reads nothing.
        /// </summary>
        private int length;

        /// <summary>
        /// Pre-fills the list with empty tiles so Read can fill each one in place by index.
        /// </summary>
        public ReplayMultipleDeformableTerrainData(int length)
        {
            this.length = length;
            Tiles = new List<ReplayDeformableTerrainData>(length);

            for (int i = 0; i < length; i++)
            {
                Tiles.Add(new ReplayDeformableTerrainData());
            }
        }

        public ReplayMultipleDeformableTerrainData()
        {

        }

        /// <summary>
        /// Adds the given tile objects themselves, not copies, and records their count for Read and
        /// Equals.
        /// </summary>
        public ReplayMultipleDeformableTerrainData(List<ReplayDeformableTerrainData> data)
        {
            Tiles.Clear();
            length = data.Count;
            foreach (ReplayDeformableTerrainData tile in data)
            {
                Tiles.Add(tile);
            }
        }

        /// <summary>
        /// Reads exactly length tiles in list order with no count prefix, so the tile at index i
        /// must already exist.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                Tiles[i].Read(reader);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((short)Tiles.Count);
            foreach (ReplayDeformableTerrainData tile in Tiles)
            {
                tile.Write(writer);
            }

        }

        /// <summary>
        /// Drops the list entirely; Read, Write and Equals need a new list before any further use.
        /// </summary>
        public override void Clear()
        {
            if (ObjectUtil.IsNotNull(Tiles))
            {

                Tiles.Clear();
                Tiles = null;
            }
        }

        /// <summary>
        /// Compares the stored length field rather than Tiles.Count, then each tile by index using
        /// the tile's own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplayMultipleDeformableTerrainData data = obj as ReplayMultipleDeformableTerrainData;
            if (ObjectUtil.IsNull(data))
                return false;

            if (data.length != length)
                return false;

            for (int i = 0; i < length; i++)
            {
                if (!data.Tiles[i].Equals(Tiles[i])) return false;
            }

            return true;
        }
    }

}
