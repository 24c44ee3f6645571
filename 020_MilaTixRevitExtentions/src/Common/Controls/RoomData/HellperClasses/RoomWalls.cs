using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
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

        /// <summary>
        /// Lists the walls around the rooms: dataSet gets a "RoomCurves" table, a row for each boundary piece of each
        /// room that a wall makes: the room's id, number, name, department and level, the wall's id and material, the
        /// piece's length ("Perimeter") and height ("RoomUnboundedHeight"), its area brutto and, less the doors and
        /// windows of that wall within the piece, netto (lengths in m, areas in m2). The rooms are those in the selection table's
        /// "ElementObject" column (useRoomsSelection), else rooms (null: all rooms of the document). The height of a
        /// piece is the room's height, or with LessWall the wall's own height where it is lower. False (and with
        /// showLog a message) when there is no room.
        /// </summary>
        public static bool GetRoomsWalls(UIApplication uiApp, ref DataSet dataSet, ref DataTable selectionIds, WallCalculationMetod wallCalculationMetod,
            bool showLog, bool useRoomsSelection, List<Element> rooms, bool showRoomsData)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            IEnumerable<Element> candidates = useRoomsSelection && selectionIds != null
                ? selectionIds.Rows.Cast<DataRow>().Select(r => r["ElementObject"] as Element)
                : rooms ?? new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Rooms).WhereElementIsNotElementType().ToElements();
            List<SpatialElement> spatialElements = candidates.OfType<SpatialElement>()
                .Where(r => r.Category != null && r.Category.Id.Value == (long)BuiltInCategory.OST_Rooms).ToList();
            if (spatialElements.Count == 0)
            {
                if (showLog)
                {
                    MilaTix.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage("messageNoRoomsSelected", System.Windows.Forms.MessageBoxIcon.Warning);
                }
                return false;
            }

            DataTable table = new DataTable("RoomCurves");
            table.Columns.Add("RoomId", typeof(long));
            table.Columns.Add("RoomNumber", typeof(string));
            table.Columns.Add("RoomName", typeof(string));
            table.Columns.Add("RoomDepartment", typeof(string));
            table.Columns.Add("RoomLevel", typeof(string));
            table.Columns.Add("WallId", typeof(long));
            table.Columns.Add("Material", typeof(string));
            table.Columns.Add("Perimeter", typeof(double));
            table.Columns.Add("RoomUnboundedHeight", typeof(double));
            table.Columns.Add("AreaBrutto", typeof(double));
            table.Columns.Add("AreaNetto", typeof(double));
            const double foot = 0.3048;
            foreach (SpatialElement room in spatialElements)
            {
                double roomBase = room.Location is LocationPoint lp ? lp.Point.Z : 0;
                foreach (BoundarySegment segment in room.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(l => l))
                {
                    if (!(document.GetElement(segment.ElementId) is Wall wall))
                    {
                        continue;
                    }
                    Curve curve = segment.GetCurve();
                    double height = MilaTix.ElementUtils.SpatialElementUtils.GetHeight(room);
                    Parameter wallHeight = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    if (wallCalculationMetod == WallCalculationMetod.LessWall && wallHeight != null && wall.Location is LocationCurve wallLine)
                    {
                        double wallTop = wallLine.Curve.GetEndPoint(0).Z + (wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0) + wallHeight.AsDouble();
                        height = System.Math.Max(0, System.Math.Min(height, wallTop - roomBase));
                    }
                    double brutto = curve.Length * height;
                    double openings = 0;
                    foreach (FamilyInstance insert in new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                        .Where(f => f.Host != null && f.Host.Id == wall.Id && f.Location is LocationPoint))
                    {
                        XYZ point = ((LocationPoint)insert.Location).Point;
                        if (curve.Project(new XYZ(point.X, point.Y, curve.GetEndPoint(0).Z)) is IntersectionResult result && result.Distance <= wall.Width / 2 + 1e-6)
                        {
                            double width = 0, insertHeight = 0;
                            GetWidthAndHeight(insert, ref width, ref insertHeight);
                            openings += width * insertHeight;
                        }
                    }
                    Element level = document.GetElement(room.LevelId);
                    Element material = wall.WallType?.GetCompoundStructure()?.GetLayers().Select(l => document.GetElement(l.MaterialId)).FirstOrDefault(m => m != null);
                    table.Rows.Add(room.Id.Value, room.Number, room.Name, ParameterUtilsAc.GetParameter(room, "Department")?.AsString() ?? "", level?.Name ?? "",
                        wall.Id.Value, material?.Name ?? "", curve.Length * foot, height * foot,
                        brutto * foot * foot, System.Math.Max(0, brutto - openings) * foot * foot);
                }
            }
            if (dataSet.Tables.Contains(table.TableName))
            {
                dataSet.Tables.Remove(table.TableName);
            }
            dataSet.Tables.Add(table);
            return true;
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

        /// <summary>The same for a selection given as element ids by column (the bid data grid's).</summary>
        public static bool GetRoomsWalls(UIApplication uiApp, ref DataSet dataSet, ref Dictionary<string, List<ElementId>> selectionIds, WallCalculationMetod wallCalculationMetod,
            bool showLog, bool useRoomsSelection, List<Element> rooms, bool showRoomsData)
        {
            var document = uiApp.ActiveUIDocument.Document;
            var table = new DataTable();
            table.Columns.Add("ElementObject", typeof(object));
            foreach (var id in (selectionIds?.Values.SelectMany(v => v) ?? Enumerable.Empty<ElementId>()).Distinct())
                table.Rows.Add(document.GetElement(id));
            return GetRoomsWalls(uiApp, ref dataSet, ref table, wallCalculationMetod, showLog, useRoomsSelection, rooms, showRoomsData);
        }
    }
}
