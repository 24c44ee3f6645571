using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Grid location marks of framing members: the intersection of two grids nearest to a point of the member's
    /// location line, named by the two grids ("B-3", the lettered grid first).
    /// </summary>
    public class StructuralFramingGrids
    {
        /// <summary>Which point the mark is taken at: the start, the whole member (start and end) or the end.</summary>
        public enum LocationMarkType
        {
            StartLocationMark,
            LocationMark,
            EndLocationMark
        }

        private readonly UIApplication _uiApp;

        public StructuralFramingGrids(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Writes the mark into the members' text parameter of that name (members without a location line, without
        /// the parameter, or with no two crossing grids in their document are passed over). With returnChanged the
        /// members written are returned, else null.
        /// </summary>
        public List<Element> SetLocationMarks(List<Element> elements, string parameterName, LocationMarkType locationMarkType, bool returnChanged)
        {
            List<Element> changed = new List<Element>();
            foreach (Element element in elements)
            {
                Curve curve = (element.Location as LocationCurve)?.Curve;
                Parameter parameter = element.LookupParameter(parameterName);
                if (curve == null || parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.String)
                    continue;
                string start = GetLocationMark(element.Document, curve.GetEndPoint(0));
                string end = GetLocationMark(element.Document, curve.GetEndPoint(1));
                string mark = locationMarkType == LocationMarkType.StartLocationMark ? start
                    : locationMarkType == LocationMarkType.EndLocationMark ? end
                    : start == null || end == null ? null : start + " - " + end;
                if (mark != null && parameter.Set(mark))
                    changed.Add(element);
            }
            return returnChanged ? changed : null;
        }

        /// <summary>The name of the grid intersection nearest to the point (in plan); null with no two crossing grids.</summary>
        private static string GetLocationMark(Document document, XYZ point)
        {
            List<Grid> grids = new FilteredElementCollector(document).OfClass(typeof(Grid)).Cast<Grid>()
                .Where(g => g.Curve is Line).ToList();
            string best = null;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < grids.Count; i++)
            {
                for (int j = i + 1; j < grids.Count; j++)
                {
                    XYZ crossing = Crossing((Line)grids[i].Curve, (Line)grids[j].Curve);
                    if (crossing == null)
                        continue;
                    double distance = new XYZ(point.X - crossing.X, point.Y - crossing.Y, 0).GetLength();
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = string.Join("-", new[] { grids[i].Name, grids[j].Name }
                            .OrderBy(n => n.Length > 0 && char.IsDigit(n[0])).ThenBy(n => n));
                    }
                }
            }
            return best;
        }

        /// <summary>Where the two unbounded grid lines cross in plan; null when they are parallel.</summary>
        private static XYZ Crossing(Line a, Line b)
        {
            XYZ p = a.GetEndPoint(0), r = a.GetEndPoint(1) - p;
            XYZ q = b.GetEndPoint(0), s = b.GetEndPoint(1) - q;
            double cross = r.X * s.Y - r.Y * s.X;
            if (System.Math.Abs(cross) < 1e-9)
                return null;
            double t = ((q.X - p.X) * s.Y - (q.Y - p.Y) * s.X) / cross;
            return new XYZ(p.X + t * r.X, p.Y + t * r.Y, 0);
        }
    }
}
