// Stand-in for the old UNet networking (UnityEngine.Networking): the writer and reader of the bytes of a message or of
// a behaviour's state. Values are written in order, little endian, and read back in the same order.
using System.IO;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public NetworkWriter() { writer = new BinaryWriter(stream); }
        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }

        public void Write(byte value) => writer.Write(value);
        public void Write(bool value) => writer.Write(value);
        public void Write(short value) => writer.Write(value);
        public void Write(int value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(float value) => writer.Write(value);
        public void Write(string value) => writer.Write(value ?? string.Empty);
        public void Write(NetworkInstanceId value) => writer.Write(value.Value);
        public void Write(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }
        public void Write(Quaternion value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); writer.Write(value.w); }
        /// <summary>
        /// Writes all four bytes, which is how ReadPackedUInt32 reads them back; Unity's packed
        /// form takes one to five bytes depending on the size of the value.
        /// </summary>
        public void WritePackedUInt32(uint value) => writer.Write(value);
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;

        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public short ReadInt16() => reader.ReadInt16();
        public int ReadInt32() => reader.ReadInt32();
        public float ReadSingle() => reader.ReadSingle();
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(reader.ReadUInt32());
        public uint ReadPackedUInt32() => reader.ReadUInt32();
    }
}
