using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry.Comparers
{
    /// <summary>
    /// Orders curves by how far their middle points lie along the direction, lowest first
    /// unless descending.
    /// </summary>
    public class CurveByDirectionComparer : IComparer<Curve>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;
        private readonly bool _descending;

        public CurveByDirectionComparer(XYZ direction, bool descending)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
            _descending = descending;
        }

        public int Compare(Curve x, Curve y)
        {
            var r = _pointComparer.Compare(CurveUtils.GetMiddlePointOfCurve(x), CurveUtils.GetMiddlePointOfCurve(y));
            return _descending ? -r : r;
        }
    }
}
