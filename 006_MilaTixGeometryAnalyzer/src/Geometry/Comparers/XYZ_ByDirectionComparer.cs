using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry.Comparers
{
    /// <summary>
    /// Orders points by how far they lie along the direction (lowest first).
    /// </summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction;
        }

        public int Compare(XYZ x, XYZ y)
        {
            var d = x.DotProduct(_direction) - y.DotProduct(_direction);
            if (System.Math.Abs(d) < 1e-9) return 0;
            return d < 0 ? -1 : 1;
        }
    }
}
