using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Vectors are equal when they are parallel, whichever way they point.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private const double Tolerance = 1e-6;

        public bool Equals(XYZ v1, XYZ v2)
        {
            if (ReferenceEquals(v1, v2)) return true;
            if (v1 == null || v2 == null) return false;
            return v1.Normalize().CrossProduct(v2.Normalize()).GetLength() < Tolerance;
        }

        /// <summary>
        /// Hashes the direction with its sign made canonical (first non-zero coordinate positive) and
        /// rounded, so parallel and opposite vectors hash alike.
        /// </summary>
        public int GetHashCode(XYZ v)
        {
            var n = v.Normalize();
            var first = Math.Abs(n.X) > Tolerance ? n.X : Math.Abs(n.Y) > Tolerance ? n.Y : n.Z;
            if (first < 0) n = -n;
            // Adding 0.0 turns a rounded -0 into 0, whose hash differs.
            return (Math.Round(n.X, 4) + 0.0, Math.Round(n.Y, 4) + 0.0, Math.Round(n.Z, 4) + 0.0).GetHashCode();
        }
    }
}
