using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>A room's boundary as its walls make it, and the sizes of the inserts in those walls.</summary>
    public static class RoomWalls
    {
        /// <summary>The insert's width and height (its own parameters, else its type's); 0 for one it lacks.</summary>
        public static void GetWidthAndHeight(FamilyInstance familyInstance, ref double width, ref double height)
        {
            width = ParameterUtilsAc.GetParameter(familyInstance, "Width")?.AsDouble() ?? 0;
            height = ParameterUtilsAc.GetParameter(familyInstance, "Height")?.AsDouble() ?? 0;
        }

        /// <summary>Every curve of the room's boundary loops.</summary>
        public static List<Curve> GetBoundaryCurves(SpatialElement spatialElement) =>
            spatialElement.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(l => l).Select(s => s.GetCurve()).ToList();

        /// <summary>The curves of the room's boundary that the wall makes.</summary>
        public static List<Curve> GetBoundaryCurves(SpatialElement spatialElement, Wall wall) =>
            spatialElement.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(l => l)
                .Where(s => s.ElementId == wall.Id).Select(s => s.GetCurve()).ToList();

        /// <summary>
        /// The wall's whole boundary line in the room: its straight pieces joined from the first one's start to the
        /// farthest end along it; null when the wall bounds the room nowhere.
        /// </summary>
        public static Line GetBoundaryLineFull(SpatialElement spatialElement, Wall wall)
        {
            var lines = GetBoundaryCurves(spatialElement, wall).OfType<Line>().ToList();
            if (lines.Count == 0) return null;
            var direction = lines[0].Direction;
            var points = lines.SelectMany(l => new[] { l.GetEndPoint(0), l.GetEndPoint(1) }).ToList();
            var origin = lines[0].GetEndPoint(0);
            var start = points.OrderBy(p => (p - origin).DotProduct(direction)).First();
            var end = points.OrderBy(p => (p - origin).DotProduct(direction)).Last();
            return Line.CreateBound(start, end);
        }
    }
}
