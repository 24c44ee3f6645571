// Stand-in for the host CAD program's API (Autodesk.Revit.DB): faces and their edge loops. A planar face is built
// from closed curve loops (the first is the outer one). Not the real API.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract partial class Face : GeometryObject
    {
        protected readonly List<CurveLoop> _loops = new List<CurveLoop>();
        public IList<CurveLoop> GetEdgesAsCurveLoops() => _loops.Select(l => CurveLoop.Create(l.ToList())).ToList();
    }

    public partial class PlanarFace : Face
    {
        /// <summary>Stand-in only: a face bounded by closed loops lying in one plane.</summary>
        internal PlanarFace(IList<CurveLoop> loops)
        {
            _loops.AddRange(loops);
            var pts = loops[0].SelectMany(c => c.Tessellate()).ToList();
            Origin = pts[0];
            XVector = (pts.First(p => !p.IsAlmostEqualTo(Origin, 1e-9)) - Origin).Normalize();
            // Newell's normal: follows the outer loop's winding.
            var n = XYZ.Zero;
            for (int i = 0; i < pts.Count; i++) n = n + pts[i].CrossProduct(pts[(i + 1) % pts.Count]);
            FaceNormal = n.Normalize();
            YVector = FaceNormal.CrossProduct(XVector).Normalize();
        }

        public XYZ FaceNormal { get; }
        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
    }
}
