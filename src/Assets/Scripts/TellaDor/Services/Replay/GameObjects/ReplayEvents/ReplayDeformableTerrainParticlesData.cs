/*
 * Serializes one replay event carrying deformable-terrain particle transforms to and from a binary
 * stream. Write emits two length-prefixed arrays, compressed transforms and then position
 * correctors, followed by the timestamp, and Read parses the same layout in the same order, so the
 * two methods must be changed together. Equality between events is decided by the timestamp alone.
 */
using System.IO;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayDeformableTerrainParticlesData : ReplayBaseData
    {
        /// <summary>
        /// Payload that Read fills in place; Clear sets it to null, so it must be reassigned before
        /// Read, Write or Equals, which all dereference it.
        /// </summary>
        public ParticlesData Data;

        public ReplayDeformableTerrainParticlesData(ParticlesData data)
        {
            Data = data;
        }

        /// <summary>
        /// The parameterless form gives Read an empty ParticlesData to populate, because Read
        /// assigns into Data rather than creating it.
        /// </summary>
        public ReplayDeformableTerrainParticlesData()
        {
            Data = new ParticlesData();
        }

        public override void Read(BinaryReader reader)
        {
            // Each compressed entry takes 9 bytes as read here: a 2-byte Id, three bytes of delta
            // position, three bytes of rotation and one scale byte. Example: 2 compressed entries
            // and 1 corrector make Read consume 2 + 2*9 + 2 + 18 + 4 = 44 bytes.
            short transLength = reader.ReadInt16();

            TransformDataCompressor.CompressedTransformsData[] compression = new TransformDataCompressor.CompressedTransformsData[transLength];

            for (int i = 0; i < transLength; i++)
            {
                compression[i].Id = reader.ReadInt16();

                compression[i].deltaPosition.x = reader.ReadByte();
                compression[i].deltaPosition.y = reader.ReadByte();
                compression[i].deltaPosition.z = reader.ReadByte();

                compression[i].rotation.x = reader.ReadByte();
                compression[i].rotation.y = reader.ReadByte();
                compression[i].rotation.z = reader.ReadByte();

                compression[i].scale = reader.ReadByte();

            }

            Data.transformsData = compression;

            // Correctors carry a full-precision position as three 4-byte floats instead of byte
            // deltas, so each entry is 18 bytes.
            short corrTransLength = reader.ReadInt16();

            TransformDataCompressor.PositionTransformDataCorrector[] correction = new TransformDataCompressor.PositionTransformDataCorrector[corrTransLength];

            for (int i = 0; i < corrTransLength; i++)
            {
                correction[i].Id = reader.ReadInt16();

                correction[i].position.x = reader.ReadSingle();
                correction[i].position.y = reader.ReadSingle();
                correction[i].position.z = reader.ReadSingle();

                correction[i].rotation.x = reader.ReadByte();
                correction[i].rotation.y = reader.ReadByte();
                correction[i].rotation.z = reader.ReadByte();

                correction[i].scale = reader.ReadByte();
            }

            // The timestamp comes after both arrays because Write emits it last.
            Data.timeStamp = reader.ReadSingle();
            Data.positionCorrector = correction;
        }

        public override void Write(BinaryWriter writer)
        {
            int length = Data.transformsData.GetLength(0);
            // Counts are written as 16-bit values and read back with ReadInt16, so each array's
            // length must fit in a signed short.
            writer.Write((short)length);
            for (int i = 0; i < length; i++)
            {
                writer.Write(Data.transformsData[i].Id);

                writer.Write(Data.transformsData[i].deltaPosition.x);
                writer.Write(Data.transformsData[i].deltaPosition.y);
                writer.Write(Data.transformsData[i].deltaPosition.z);

                writer.Write(Data.transformsData[i].rotation.x);
                writer.Write(Data.transformsData[i].rotation.y);
                writer.Write(Data.transformsData[i].rotation.z);

                writer.Write(Data.transformsData[i].scale);
            }

            length = Data.positionCorrector.GetLength(0);
            writer.Write((short)length);
            for (int i = 0; i < length; i++)
            {
                writer.Write(Data.positionCorrector[i].Id);

                writer.Write(Data.positionCorrector[i].position.x);
                writer.Write(Data.positionCorrector[i].position.y);
                writer.Write(Data.positionCorrector[i].position.z);

                writer.Write(Data.positionCorrector[i].rotation.x);
                writer.Write(Data.positionCorrector[i].rotation.y);
                writer.Write(Data.positionCorrector[i].rotation.z);

                writer.Write(Data.positionCorrector[i].scale);
            }
            writer.Write(Data.timeStamp);
        }

        public override void Clear()
        {
            Data = null;
        }

        /// <summary>
        /// Two events compare equal when their timestamps match, whatever their transform and
        /// corrector arrays hold; an object that is not this type is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as ReplayDeformableTerrainParticlesData;

            if (ObjectUtil.IsNull(data))
                return false;

            if (data.Data.timeStamp != Data.timeStamp)
                return false;

            return true;
        }
    }
}
