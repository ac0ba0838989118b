/*
 * Captures a transform's world position and Euler angles for replay and writes them as six floats,
 * twenty-four bytes: position x, y, z, then rotation x, y, z.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayTransformData : ReplayBaseData
    {
        public Vector3 Position;
        public Vector3 Rotation;

        public ReplayTransformData()
        {
        }

        public ReplayTransformData(Transform transform)
        {
            Position = transform.position;
            // Euler angles in degrees, as Unity reports them.
            Rotation = transform.eulerAngles;
        }

        public override void Read(BinaryReader reader)
        {
            // Arguments are read left to right, matching Write's axis order.
            Position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            Rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Position.x);
            writer.Write(Position.y);
            writer.Write(Position.z);
            writer.Write(Rotation.x);
            writer.Write(Rotation.y);
            writer.Write(Rotation.z);
        }

        public override string ToString()
        {
            // For example, position (1, 2, 3) with rotation (0, 90, 0) gives "(1.00, 2.00, 3.00)
            // rot (0.0, 90.0, 0.0)".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}) rot ({3:F1}, {4:F1}, {5:F1})",
                Position.x, Position.y, Position.z, Rotation.x, Rotation.y, Rotation.z);
        }

        public override bool Equals(object obj)
        {
            // Unity's Vector3 == treats nearly identical vectors as equal.
            return obj is ReplayTransformData data && data.Position == Position && data.Rotation == Rotation;
        }

        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ Rotation.GetHashCode();
        }
    }
}
