/*
 * Generic fixed-length array for replay values. Subclasses supply how one value is read and
 * written, and the base loops over the array, so the stream holds Status.Length values back to
 * back without a count.
 */
using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    public abstract class ReplayMultipleValueData<T> : ReplayBaseData
    {
        public T[] Status;

        protected ReplayMultipleValueData(int length)
        {
            Status = new T[length];
        }

        protected ReplayMultipleValueData(T[] status)
        {
            // Keeps the caller's array itself, so changes to it show here and Read writes into it.
            Status = status;
        }

        protected abstract T ReadValue(BinaryReader reader);
        protected abstract void WriteValue(BinaryWriter writer, T value);

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < Status.Length; i++)
            {
                Status[i] = ReadValue(reader);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            foreach (T value in Status)
            {
                WriteValue(writer, value);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayMultipleValueData<T> data && data.Status.SequenceEqual(Status);
        }

        public override int GetHashCode()
        {
            // Length only, so equal arrays hash alike.
            return Status.Length;
        }

        public override string ToString()
        {
            // Joins the elements with their own ToString, for example "[1, 2]".
            return "[" + string.Join(", ", Status) + "]";
        }
    }
}
