using System;
using System.Collections.Generic;
using System.Data;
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
            /// <summary>
        /// Fills the data set's "RoomCurves" table with the wall segments of the selected rooms (or spaces): one row per
        /// boundary piece that a wall makes, with its length, height and area as the method measures them (internal
        /// units). False when none of the ids is a room.
        /// </summary>
        /// <param name="showLog">Tells the user when no room was found.</param>
        /// <param name="useRoomsSelection">The rooms are those of the ids; otherwise the rooms given.</param>
        /// <param name="showRoomsData">The rooms without wall segments get a row too (without a wall).</param>
        public static bool GetRoomsWalls(Autodesk.Revit.UI.UIApplication uiApp, ref DataSet dataSet, ref Dictionary<string, List<ElementId>> selectionIds,
            WallCalculationMetod wallCalculationMetod, bool showLog, bool useRoomsSelection, List<SpatialElement> rooms, bool showRoomsData)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            if (useRoomsSelection)
                rooms = (selectionIds?.Values.SelectMany(v => v) ?? Enumerable.Empty<ElementId>()).Distinct().Select(id => doc.GetElement(id)).OfType<SpatialElement>().ToList();
            if (rooms == null || rooms.Count == 0)
            {
                if (showLog) MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageNoRoomsSelected", "No rooms are selected."), System.Windows.Forms.MessageBoxIcon.Information, true);
                return false;
            }

            var table = new DataTable("RoomCurves");
            table.Columns.Add("RoomId", typeof(long));
            table.Columns.Add("RoomNumber", typeof(string));
            table.Columns.Add("RoomName", typeof(string));
            table.Columns.Add("WallId", typeof(long));
            table.Columns.Add("WallType", typeof(string));
            table.Columns.Add("Length", typeof(double));
            table.Columns.Add("Height", typeof(double));
            table.Columns.Add("Area", typeof(double));
            foreach (var room in rooms)
            {
                var segments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(l => l).ToList();
                var written = false;
                foreach (var segment in segments)
                {
                    if (!(doc.GetElement(segment.ElementId) is Wall wall)) continue;
                    var curve = segment.GetCurve();
                    var height = room.UnboundedHeight;
                    double openings = 0;
                    if (wallCalculationMetod == WallCalculationMetod.LessWall)
                    {
                        if (wall.get_BoundingBox(null) is BoundingBoxXYZ box) height = Math.Min(height, box.Max.Z - box.Min.Z);
                        foreach (var insert in doc.Elements.OfType<FamilyInstance>().Where(i => i.Host?.Id == wall.Id && i.Location is LocationPoint lp
                            && curve.Project(new XYZ(lp.Point.X, lp.Point.Y, curve.GetEndPoint(0).Z)).Distance <= wall.Width / 2 + 1e-6))
                        {
                            double width = 0, insertHeight = 0;
                            GetWidthAndHeight(insert, ref width, ref insertHeight);
                            openings += width * insertHeight;
                        }
                    }
                    table.Rows.Add(room.Id.Value, room.Number, room.Name, wall.Id.Value, wall.WallType?.Name ?? "", curve.Length, height, curve.Length * height - openings);
                    written = true;
                }
                if (!written && showRoomsData)
                    table.Rows.Add(room.Id.Value, room.Number, room.Name, DBNull.Value, "", 0.0, room.UnboundedHeight, 0.0);
            }
            if (dataSet.Tables.Contains(table.TableName)) dataSet.Tables.Remove(table.TableName);
            dataSet.Tables.Add(table);
            return true;
        }
    }
}
