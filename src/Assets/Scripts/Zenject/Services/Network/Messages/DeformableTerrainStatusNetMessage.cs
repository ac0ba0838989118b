/*
 * Network message that carries compressed terrain vertices as an int array. Serialize writes a
 * 16-bit count followed by each int, and Deserialize reads them back in the same order into a new
 * array placed on the Data created by the constructor.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class DeformableTerrainStatusNetMessage : BaseNetMessage
    {
        #region Properties

        public DeformableTerrainStatusData Data { set; get; }

        #endregion


        public DeformableTerrainStatusNetMessage()
        {
            Data = new DeformableTerrainStatusData();
        }

        /// <summary>
        /// Finalizer that clears the array and Data references when the message is collected.
        /// </summary>
        ~DeformableTerrainStatusNetMessage()
        {
            Data.VertexesCompressed = null;
            Data = null;
        }

        public override void Serialize(NetworkWriter writer)
        {
            try
            {
                // Dimension 0 of the array; Data and its array must both be set before
                // serializing.
                var lenghtVertexArray = Data.VertexesCompressed.GetLength(0);
                // The count is written as a 16-bit short, so the array must hold at most 32767
                // entries for Deserialize to rebuild it.
                writer.Write((short)lenghtVertexArray);
                for (int i = 0; i < lenghtVertexArray; i++)
                {
                    // Each entry uses the int overload, which matches ReadInt32 on the reading
                    // side.
                    writer.Write(Data.VertexesCompressed[i]);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Reads the 16-bit count first, mirroring the order Serialize writes.
            var lenghtVertexArray = reader.ReadInt16();
            var vertexesCompressed = new int[lenghtVertexArray];
            for (int i = 0; i < lenghtVertexArray; i++)
            {
                vertexesCompressed[i] = reader.ReadInt32();
            }

            // Replaces the array on the existing Data object rather than creating a new one.
            Data.VertexesCompressed = vertexesCompressed;
        }
    }
}
