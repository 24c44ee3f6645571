/*
 * Compares elements by id for hash sets and Distinct, so two objects for one element count as
 * equal.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    /// <summary>Elements compared by id (null equals null).</summary>
    public class ElementComparer<T> : IEqualityComparer<T> where T : Element
    {
        public static readonly ElementComparer<T> Instance = new ElementComparer<T>();

        public bool Equals(T x, T y) => x == null ? y == null : y != null && x.Id == y.Id;

        /// <summary>
        /// Null hashes to 0, matching Equals, where null equals only null.
        /// </summary>
        public int GetHashCode(T obj) => obj == null ? 0 : obj.Id.GetHashCode();
    }
}
