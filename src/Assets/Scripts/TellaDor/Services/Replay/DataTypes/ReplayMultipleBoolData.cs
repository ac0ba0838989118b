/*
 * Holds a fixed-length list of flags and writes each one as a single byte with no count prefix. A
 * reader must therefore be built with the same length the writer used before Read fills it in
 * place.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleBoolData : ReplayBaseData
    {
        public List<bool> Status;

        /// <summary>
        /// Starts with length false entries for Read to overwrite; for example, length 3 consumes
        /// exactly three bytes.
        /// </summary>
        public ReplayMultipleBoolData(int length)
        {
            Status = new List<bool>(new bool[length]);
        }

        public ReplayMultipleBoolData(List<bool> status)
        {
            // Copies the list, so later changes to the caller's list don't show here.
            Status = new List<bool>(status);
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < Status.Count; i++)
            {
                Status[i] = reader.ReadBoolean();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            foreach (bool status in Status)
            {
                writer.Write(status);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ReplayMultipleBoolData data && data.Status.SequenceEqual(Status);
        }

        public override int GetHashCode()
        {
            // Count only; equal lists share a count, so this stays consistent with Equals.
            return Status.Count;
        }

        public override string ToString()
        {
            // For example, true then false gives "[on, off]".
            return "[" + string.Join(", ", Status.Select(on => on ? "on" : "off")) + "]";
        }
    }
}
