using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MilaTix.Revit.InsertExtensions.Searching.ElementSearchers;

namespace MilaTix.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// Finds the elements around a host whose location lines cross the host's intersection line.
    /// The element searcher supplies the candidates; every call searches again.
    /// </summary>
    public class IntersectionsFinder
    {
        private const double Tolerance = 1e-6;

        protected readonly ElementHost ElementHost;
        protected readonly SDRule Rule;
        private readonly IElementSearcher _elementSearcher;

        public IntersectionsFinder(ElementHost elementHost, SDRule rule, IElementSearcher elementSearcher)
        {
            ElementHost = elementHost;
            Rule = rule;
            _elementSearcher = elementSearcher;
        }

        /// <summary>
        /// Elements crossing the line, running along one of the directions (any direction when
        /// none is given): each with its transform, its line in host coordinates, the crossing
        /// point and the part of its line inside the planes (each plane's normal points out).
        /// </summary>
        public List<Tuple<Element, Transform, Line, XYZ, Line>> FindIntersections(Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            return GetIntesectingElements(intersectionLine, elementPlanes, intersectionSearchDirections).ToList();
        }

        /// <summary>
        /// Every element the searcher finds around the host, without geometry checks.
        /// </summary>
        public List<Tuple<Element, Transform>> FindElementsAround()
        {
            return GetIntersectingElementsLight().ToList();
        }

        protected virtual IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            foreach (var found in _elementSearcher.FindElementsAround(ElementHost, Rule))
            {
                if (!((found.Item1.Location as LocationCurve)?.Curve is Line line)) continue;
                var elementLine = (Line)line.CreateTransformed(found.Item2 ?? Transform.Identity);

                if (intersectionSearchDirections != null && intersectionSearchDirections.Count > 0
                    && !intersectionSearchDirections.Any(d => d.Normalize().CrossProduct(elementLine.Direction).GetLength() < 1e-4))
                    continue;

                var point = Cross(intersectionLine, elementLine);
                if (point == null) continue;

                var inside = Clip(elementLine, elementPlanes ?? new List<Plane>());
                if (inside == null) continue;

                yield return Tuple.Create(found.Item1, found.Item2, elementLine, point, inside);
            }
        }

        protected virtual IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight()
        {
            return _elementSearcher.FindElementsAround(ElementHost, Rule);
        }

        // the point where two bound lines meet, or null
        private static XYZ Cross(Line a, Line b)
        {
            if (a.Intersect(b, out var results) != SetComparisonResult.Overlap || results.IsEmpty) return null;
            return results.get_Item(0).XYZPoint;
        }

        // the part of the line on the inner side of every plane, or null when none is
        private static Line Clip(Line line, List<Plane> planes)
        {
            double from = 0, to = line.Length;
            var start = line.GetEndPoint(0);
            foreach (var plane in planes)
            {
                var f0 = (start - plane.Origin).DotProduct(plane.Normal);
                var slope = line.Direction.DotProduct(plane.Normal);
                if (Math.Abs(slope) < Tolerance)
                {
                    if (f0 > Tolerance) return null;
                    continue;
                }
                var t = -f0 / slope;
                if (slope > 0) to = Math.Min(to, t);
                else from = Math.Max(from, t);
            }
            if (to - from < Tolerance) return null;
            return Line.CreateBound(line.Evaluate(from, false), line.Evaluate(to, false));
        }
    }
}
