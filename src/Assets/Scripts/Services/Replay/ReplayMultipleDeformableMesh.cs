/*
 * Serializes deformable mesh tiles for replay: each tile stores a zone id, a tile index, an array
 * of float heights and a dirty flag, and a group class bundles several tiles into one frame. A
 * tile's layout is a 16-bit zone id, a 16-bit tile index, a 16-bit height count, the heights as
 * 4-byte floats and a 1-byte bool; 4 heights therefore take 2+2+2+16+1 = 23 bytes. The group's
 * Write emits a 16-bit tile count before its tiles, but its Read takes no count and fills the
 * number of tiles set at construction. The reader must read the count and build the group with it
 * before calling Read.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayDeformableMeshData : ReplayBaseData
    {
        /// <summary>
        /// Zone and tile ids are written as shorts, so only values from -32768 to 32767 survive a
        /// round trip.
        /// </summary>
        public int ZoneId;
        public int TileIndex;
        /// <summary>
        /// Kept by reference from the constructor; Clear sets it to null.
        /// </summary>
        public float[] HeightsArray;
        public bool Dirty;

        public ReplayDeformableMeshData(int zoneId, int tileIndex, float[] heightsArray, bool dirty)
        {
            ZoneId = zoneId;
            TileIndex = tileIndex;
            HeightsArray = heightsArray;
            Dirty = dirty;
        }

        public ReplayDeformableMeshData() { }

        public override void Read(BinaryReader reader)
        {
            // Fields are read in the same order Write emits them; changing either side alone
            // misaligns every later byte.
            ZoneId = reader.ReadInt16();
            TileIndex = reader.ReadInt16();
            int length = reader.ReadInt16();
            float[] data = new float[length];

            for (int i = 0; i < length; i++)
            {
                data[i] = reader.ReadSingle();
            }

            HeightsArray = data;
            Dirty = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((short)ZoneId);
            writer.Write((short)TileIndex);
            // The height count is written as a short, so more than 32767 heights cannot
            // round-trip.
            int length = HeightsArray.GetLength(0);
            writer.Write((short)length);
            for (int i = 0; i < length; i++)
            {
                writer.Write(HeightsArray[i]);
            }

            // The dirty flag is serialized but not used by Equals.
            writer.Write(Dirty);

        }

        /// <summary>
        /// Only the heights are released; ids and the dirty flag keep their values, and Write and
        /// Equals need a new array first.
        /// </summary>
        public override void Clear()
        {
            HeightsArray = null;
        }

        /// <summary>
        /// Equal means same tile index, zone id and identical heights; Dirty is ignored. A NaN
        /// height never compares equal, even against the same array.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplayDeformableMeshData data = obj as ReplayDeformableMeshData;
            if (ObjectUtil.IsNull(data))
                return false;

            if (data.TileIndex != TileIndex)
                return false;

            if (data.ZoneId != ZoneId)
                return false;

            if (HeightsArray.Length != data.HeightsArray.Length)
                return false;

            for (int i = 0; i < data.HeightsArray.Length; i++)
            {
                if (HeightsArray[i] != data.HeightsArray[i])
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Bundles several mesh tiles so they are written and compared as one frame.
    /// </summary>
    public class ReplayMultipleDeformableMeshData : ReplayBaseData
    {

        public List<ReplayDeformableMeshData> Tiles = new List<ReplayDeformableMeshData>();

        /// <summary>
        /// Tile count used by Read and Equals; it stays 0 with the parameterless constructor.
        /// </summary>
        private int length;

        /// <summary>
        /// Pre-creates empty tiles so Read can fill each one in place by index.
        /// </summary>
        public ReplayMultipleDeformableMeshData(int length)
        {
            this.length = length;
            Tiles = new List<ReplayDeformableMeshData>(length);

            for (int i = 0; i < length; i++)
            {
                Tiles.Add(new ReplayDeformableMeshData());
            }
        }

        public ReplayMultipleDeformableMeshData()
        {
        }

        /// <summary>
        /// Takes the given tile objects themselves, not copies, and sets length from the resulting
        /// list size.
        /// </summary>
        public ReplayMultipleDeformableMeshData(List<ReplayDeformableMeshData> data)
        {
            Tiles.Clear();
            foreach (ReplayDeformableMeshData tile in data)
            {
                Tiles.Add(tile);
            }
            length = Tiles.Count;
        }

        /// <summary>
        /// Reads exactly length tiles with no count prefix; a count written by Write must be
        /// consumed by the caller first.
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
            foreach (ReplayDeformableMeshData tile in Tiles)
            {
                tile.Write(writer);
            }

        }

        /// <summary>
        /// Sets the list to null, so any later Read, Write or Equals needs a new list.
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
        /// Compares the length fields and then each tile by index with the tile's own Equals, which
        /// ignores Dirty.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplayMultipleDeformableMeshData data = obj as ReplayMultipleDeformableMeshData;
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
