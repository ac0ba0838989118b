/*
 * Orders items by their index in a given list. Items missing from the list take int.MaxValue, so
 * they sort after every listed item and tie with each other.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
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
            // IndexOf is a linear search and runs for both arguments on each comparison.
            int index = sortedArray.IndexOf(element);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
