using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>Orders elements as they stand in a given list; an element that is not in it goes last.</summary>
    public class ComparerBySortedArray<T> : IComparer<T>
    {
        private readonly IList<T> sortedArray;

        public ComparerBySortedArray(IList<T> sortedArray)
        {
            this.sortedArray = sortedArray;
        }

        public int Compare(T x, T y)
        {
            return Position(x).CompareTo(Position(y));
        }

        private int Position(T element)
        {
            int index = sortedArray.IndexOf(element);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
