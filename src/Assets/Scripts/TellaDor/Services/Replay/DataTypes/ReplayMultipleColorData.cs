/*
 * Stores a fixed number of Unity colors, each as four floats r, g, b, a, sixteen bytes per color;
 * the generic value base handles the array and its looping.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleColorData : ReplayMultipleValueData<Color>
    {
        public ReplayMultipleColorData(int length) : base(length)
        {
        }

        public ReplayMultipleColorData(Color[] status) : base(status)
        {
        }

        /// <summary>
        /// Arguments are evaluated left to right, so the channels come back in WriteValue's order.
        /// </summary>
        protected override Color ReadValue(BinaryReader reader) => new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

        protected override void WriteValue(BinaryWriter writer, Color value)
        {
            writer.Write(value.r);
            writer.Write(value.g);
            writer.Write(value.b);
            writer.Write(value.a);
        }
    }
}
