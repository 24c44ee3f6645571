using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Framing location marks: the names of the two crossing grid lines nearest to a point of a framing element's
    /// location line ("A-1"), at its start, middle or end.
    /// </summary>
    public class StructuralFramingGrids
    {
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

        /// <summary>Writes the mark into each element's text parameter of that name; returns the elements written.</summary>
        /// <param name="showProgress">Counts the elements on the progress display.</param>
        public List<Element> SetLocationMarks(List<Element> elements, string parameterName, LocationMarkType locationMarkType, bool showProgress)
        {
            var written = new List<Element>();
            if (showProgress) Utilities.ProgressUtilities.InitCounter(elements.Count);
            foreach (var element in elements)
            {
                if (showProgress) Utilities.ProgressUtilities.IncrementProgressCounter();
                var p = element.LookupParameter(parameterName);
                if (p == null || p.IsReadOnly || p.StorageType != StorageType.String || !(element.Location is LocationCurve lc)) continue;
                var point = locationMarkType == LocationMarkType.StartLocationMark ? lc.Curve.GetEndPoint(0)
                    : locationMarkType == LocationMarkType.EndLocationMark ? lc.Curve.GetEndPoint(1) : lc.Curve.Evaluate(0.5, true);
                var mark = GetLocationMark(element.Document, point);
                if (mark != null && p.Set(mark)) written.Add(element);
            }
            return written;
        }

        /// <summary>"nearest-crossing": the nearest grid line (in plan) and the nearest one not parallel to it; null without both.</summary>
        private static string GetLocationMark(Document document, XYZ point)
        {
            var grids = document.Elements.OfType<Grid>().Where(g => g.Curve is Line).Select(g =>
            {
                var a = g.Curve.GetEndPoint(0);
                var d = g.Curve.GetEndPoint(1) - a;
                var dir = new XYZ(d.X, d.Y, 0).Normalize();
                var v = new XYZ(point.X - a.X, point.Y - a.Y, 0);
                return new { g.Name, Dir = dir, Distance = Math.Abs(v.X * dir.Y - v.Y * dir.X) };
            }).OrderBy(g => g.Distance).ToList();
            var first = grids.FirstOrDefault();
            if (first == null) return null;
            var second = grids.FirstOrDefault(g => Math.Abs(g.Dir.X * first.Dir.Y - g.Dir.Y * first.Dir.X) > 1e-6);
            return second == null ? null : first.Name + "-" + second.Name;
        }
    }
}
