// Stand-in for the host CAD program's API (Autodesk.Revit.DB): lines, arcs and curve collections. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult { Disjoint = 1, Overlap = 2, Subset = 4, Superset = 8, Equal = 16 }

    public partial class IntersectionResult
    {
        internal IntersectionResult() { }
        public XYZ XYZPoint { get; internal set; }
        public UV UVPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public double Distance { get; internal set; }
    }

    public partial class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public IntersectionResult get_Item(int i) => _items[i];
        public void Append(IntersectionResult r) => _items.Add(r);
        public IEnumerator<IntersectionResult> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract partial class GeometryObject
    {
        public ElementId GraphicsStyleId { get; internal set; } = ElementId.InvalidElementId;
    }

    public abstract partial class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        public abstract double Length { get; }
        public double ApproximateLength => Length;
        public abstract XYZ GetEndPoint(int index);
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateTransformed(Transform transform);
        public abstract Curve CreateReversed();
        public abstract IList<XYZ> Tessellate();
        public Curve Clone() => CreateTransformed(Transform.Identity);
        public virtual double GetEndParameter(int index) => index == 0 ? 0 : Length;
        public virtual void MakeUnbound() { IsBound = false; }
        /// <summary>
        /// Here MakeBound only sets the flag and ignores start and end, so an arc keeps its old
        /// angles. In Revit, MakeBound sets the curve's bounds to the given parameters.
        /// </summary>
        public virtual void MakeBound(double start, double end) { IsBound = true; }

        /// <summary>
        /// Looks for the nearest point only on the straight chords between tessellated points, so
        /// for arcs the point is approximate and Parameter is a length along those chords. Revit
        /// projects onto the curve itself and returns the curve's own parameter.
        /// </summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            // nearest of the tessellated points' segments
            var pts = Tessellate();
            IntersectionResult best = null;
            double along = 0;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                var seg = Line.CreateBound(pts[i], pts[i + 1]);
                var r = seg.Project(point);
                if (best == null || r.Distance < best.Distance)
                    best = new IntersectionResult { XYZPoint = r.XYZPoint, Distance = r.Distance, Parameter = along + r.Parameter };
                along += seg.Length;
            }
            return best;
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public SetComparisonResult Intersect(Curve other) => Intersect(other, out _);

        public virtual SetComparisonResult Intersect(Curve other, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            if (this is Line a && other is Line b)
            {
                var p = a.Origin; var r = a.Direction; var q = b.Origin; var s = b.Direction;
                var rxs = r.CrossProduct(s);
                if (rxs.IsZeroLength())
                {
                    if ((q - p).CrossProduct(r).GetLength() > 1e-9) return SetComparisonResult.Disjoint;
                    if (!a.IsBound || !b.IsBound) return SetComparisonResult.Equal;
                    double t0 = (b.GetEndPoint(0) - p).DotProduct(r), t1 = (b.GetEndPoint(1) - p).DotProduct(r);
                    if (Math.Max(t0, t1) < -1e-9 || Math.Min(t0, t1) > a.Length + 1e-9) return SetComparisonResult.Disjoint;
                    return SetComparisonResult.Overlap;
                }
                var w = q - p;
                if (Math.Abs(w.DotProduct(rxs)) > 1e-6) return SetComparisonResult.Disjoint;
                double t = w.CrossProduct(s).DotProduct(rxs) / rxs.DotProduct(rxs);
                double u = w.CrossProduct(r).DotProduct(rxs) / rxs.DotProduct(rxs);
                if (a.IsBound && (t < -1e-9 || t > a.Length + 1e-9)) return SetComparisonResult.Disjoint;
                if (b.IsBound && (u < -1e-9 || u > b.Length + 1e-9)) return SetComparisonResult.Disjoint;
                results.Append(new IntersectionResult { XYZPoint = p + r * t, Parameter = t });
                return SetComparisonResult.Overlap;
            }
            // Curves other than two lines are compared chord by chord over their tessellations, so
            // the points found are approximate. Revit intersects the curves themselves.
            var mine = Tessellate(); var theirs = other.Tessellate();
            for (int i = 0; i + 1 < mine.Count; i++)
                for (int j = 0; j + 1 < theirs.Count; j++)
                    if (Line.CreateBound(mine[i], mine[i + 1]).Intersect(Line.CreateBound(theirs[j], theirs[j + 1]), out var r) == SetComparisonResult.Overlap && !r.IsEmpty)
                        results.Append(r.get_Item(0));
            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }
    }

    public partial class Line : Curve
    {
        private XYZ _start, _end;
        private Line(XYZ start, XYZ end, bool bound) { _start = start; _end = end; IsBound = bound; }

        public static Line CreateBound(XYZ start, XYZ end)
        {
            // Only near-zero lengths are rejected here. Revit rejects any line shorter than the
            // application's ShortCurveTolerance.
            if (start.IsAlmostEqualTo(end, 1e-6)) throw new Exceptions.ArgumentsInconsistentException("Curve length is too small.");
            return new Line(start, end, true);
        }
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, origin + direction.Normalize(), false);

        public XYZ Origin => _start;
        public XYZ Direction => (_end - _start).Normalize();
        public override double Length => IsBound ? _start.DistanceTo(_end) : double.PositiveInfinity;
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;
        public override XYZ Evaluate(double parameter, bool normalized) =>
            normalized ? _start + (_end - _start) * parameter : _start + Direction * parameter;
        public override Curve CreateTransformed(Transform t) => new Line(t.OfPoint(_start), t.OfPoint(_end), IsBound);
        public override Curve CreateReversed() => new Line(_end, _start, IsBound);
        public override IList<XYZ> Tessellate() => new List<XYZ> { _start, _end };
        public override void MakeUnbound() { IsBound = false; }
        public override void MakeBound(double start, double end)
        {
            var o = _start; var d = Direction;
            _start = o + d * start; _end = o + d * end; IsBound = true;
        }
        public override IntersectionResult Project(XYZ point)
        {
            var t = (point - _start).DotProduct(Direction);
            if (IsBound) t = Math.Max(0, Math.Min(Length, t));
            var p = _start + Direction * t;
            return new IntersectionResult { XYZPoint = p, Parameter = t, Distance = p.DistanceTo(point) };
        }
    }

    public partial class Arc : Curve
    {
        private Arc() { }
        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        public XYZ Normal => XDirection.CrossProduct(YDirection).Normalize();
        private double _start, _end;

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc { Center = center, Radius = radius, _start = startAngle, _end = endAngle, XDirection = xAxis.Normalize(), YDirection = yAxis.Normalize() };

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            // circle through three points
            var a = end0; var b = pointOnArc; var c = end1;
            var ab = b - a; var ac = c - a; var n = ab.CrossProduct(ac);
            var center = a + (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) / (2 * n.DotProduct(n));
            var x = (a - center).Normalize(); var y = n.Normalize().CrossProduct(x);
            double Ang(XYZ p) { var d = p - center; var t = Math.Atan2(d.DotProduct(y), d.DotProduct(x)); return t < 0 ? t + 2 * Math.PI : t; }
            return Create(center, a.DistanceTo(center), 0, Ang(c), x, y);
        }

        public override double Length => Radius * Math.Abs(_end - _start);
        private XYZ At(double angle) => Center + XDirection * (Radius * Math.Cos(angle)) + YDirection * (Radius * Math.Sin(angle));
        public override XYZ GetEndPoint(int index) => At(index == 0 ? _start : _end);
        public override double GetEndParameter(int index) => index == 0 ? _start : _end;
        public override XYZ Evaluate(double parameter, bool normalized) => At(normalized ? _start + (_end - _start) * parameter : parameter);
        public override Curve CreateTransformed(Transform t) =>
            new Arc { Center = t.OfPoint(Center), Radius = Radius, _start = _start, _end = _end, XDirection = t.OfVector(XDirection), YDirection = t.OfVector(YDirection) };
        public override Curve CreateReversed() =>
            new Arc { Center = Center, Radius = Radius, _start = -_end, _end = -_start, XDirection = XDirection, YDirection = -YDirection };
        /// <summary>
        /// Always gives 17 points in 16 equal angle steps, whatever the radius. Revit picks the
        /// number of points from a tolerance.
        /// </summary>
        public override IList<XYZ> Tessellate() => Enumerable.Range(0, 17).Select(i => At(_start + (_end - _start) * i / 16.0)).ToList();
    }

    public partial class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> _items = new List<Curve>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Append(Curve c) => _items.Add(c);
        public void Clear() => _items.Clear();
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public Curve this[int i] => _items[i];
        public IEnumerator<Curve> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class CurveArrArray : IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> _items = new List<CurveArray>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Append(CurveArray c) => _items.Add(c);
        public CurveArray get_Item(int i) => _items[i];
        public IEnumerator<CurveArray> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _items = new List<Curve>();
        public static CurveLoop Create(IList<Curve> curves) { var l = new CurveLoop(); l._items.AddRange(curves); return l; }
        public void Append(Curve c) => _items.Add(c);
        public int NumberOfCurves() => _items.Count;
        public double GetExactLength() => _items.Sum(c => c.Length);
        public bool IsOpen() => _items.Count == 0 || !_items[_items.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_items[0].GetEndPoint(0), 1e-6);
        public IEnumerator<Curve> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
