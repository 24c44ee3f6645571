using System.Collections;
using System.Collections.Generic;

namespace MilaTix.Utilities.Comparers
{
    /// <summary>A typed comparer where an untyped one is asked for (a tree view's sorter).</summary>
    public class NonGenericComparer<T> : IComparer
    {
        private readonly IComparer<T> _comparer;

        public NonGenericComparer(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        public int Compare(object x, object y) => _comparer.Compare((T)x, (T)y);
    }
}
