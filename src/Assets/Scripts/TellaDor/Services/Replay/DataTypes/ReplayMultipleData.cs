/*
 * Base for fixed-length lists of replay records. Read and Write run each item's own methods in
 * list order, so the stream holds the items' bytes back to back with no count, and the reader must
 * already hold the right number of items.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    public abstract class ReplayMultipleData<T> : ReplayBaseData where T : ReplayBaseData, new()
    {
        protected readonly List<T> Items;

        protected ReplayMultipleData()
        {
            Items = new List<T>();
        }

        protected ReplayMultipleData(int length)
        {
            // The new() constraint lets it fill the list with default items for Read to overwrite.
            Items = Enumerable.Range(0, length).Select(i => new T()).ToList();
        }

        protected ReplayMultipleData(List<T> items, bool copy)
        {
            // With copy true only the list is duplicated; the items themselves stay shared.
            Items = copy ? new List<T>(items) : items;
        }

        public override void Read(BinaryReader reader)
        {
            Items.ForEach(item => item.Read(reader));
        }

        public override void Write(BinaryWriter writer)
        {
            Items.ForEach(item => item.Write(writer));
        }

        public override bool Equals(object obj)
        {
            // Compares item by item through each item's Equals; any subclass with the same T can
            // match.
            return obj is ReplayMultipleData<T> data && data.Items.SequenceEqual(Items);
        }

        public override int GetHashCode()
        {
            return Items.Count;
        }

        public override string ToString()
        {
            return "[" + string.Join("; ", Items) + "]";
        }
    }
}
