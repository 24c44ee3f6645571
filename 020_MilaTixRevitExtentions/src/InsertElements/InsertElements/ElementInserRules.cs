using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils;
using MilaTix.Geometry;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities.Extensions;
using HostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;
using LayoutDirection = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection;
using LayoutRule = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule;

namespace MilaTix.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>Where the points of a run start: at its start, its end, both ends, its centre; or beside an insert.</summary>
    public enum Justification { Start, EndB, Center, Combined, Left, Right, Middle, WallBeginEnd }

    /// <summary>What is done with the ends of a run of points: kept as laid out, or the run's own ends added.</summary>
    public enum SEExtensionOption { NotDefined, ShowPopupMessage, AddEndPoints }

    /// <summary>
    /// Inserts family instances for related elements by a rule: the related elements are the rows of a table (column
    /// "ElementObject", plus one column per parameter whose value is written on the inserted instance), the rule is a
    /// RuleParameterSet. Holds the placement primitives (on a face, a point, a line, a ceiling), the flips towards the
    /// room, the spacing of points along a curve, and the skirting around rooms.
    /// </summary>
    public class ElementInserRules
    {
        public const string ElementObject_ColumnName = "ElementObject";

        protected DataTable _relatedElements1;
        protected bool _relatedElementsParametersChanged;
        protected RuleParameterSet _ruleParameterSet;
        protected UIApplication _uiApp;
        protected readonly RoomElementsBid MyBid = new RoomElementsBid();

        public ElementInserRules(UIApplication uiApp, DataTable relatedElements, RuleParameterSet ruleParameterSet)
        {
            _uiApp = uiApp;
            _relatedElements1 = relatedElements;
            _ruleParameterSet = ruleParameterSet;
        }

        /// <summary>True once parameters of an inserted element were written from its related element's row.</summary>
        public bool RelatedElementsParametersChanged => _relatedElementsParametersChanged;

        /// <summary>The related elements' rows, in table order; null when there is no table.</summary>
        protected List<DataRow> GetRows() => _relatedElements1?.Rows.Cast<DataRow>().ToList();

        /// <summary>
        /// The row's element: with linked false only one of the active document, with linked true only one of
        /// another (linked) document; else null.
        /// </summary>
        protected Element GetElement(UIApplication uiApp, DataRow row, bool linked)
        {
            var element = row[ElementObject_ColumnName] as Element;
            if (element == null) return null;
            bool active = DocumentUtils.IsActiveUIDocument(uiApp, element.Document);
            return active != linked ? element : null;
        }

        #region Placement primitives

        /// <summary>
        /// A face-based instance on the top (or bottom) face of the related element, at the point moved onto that
        /// face. The face used is returned through selectedFace.
        /// </summary>
        protected FamilyInstance InsetElementPointFace(UIApplication uiApp, Element relatedElement, FamilySymbol symbol, XYZ point, bool top, ref Face selectedFace, List<DocumentInfo> documentsInfo)
        {
            var box = relatedElement.get_BoundingBox(null);
            if (box == null) return null;
            double z = top ? box.Max.Z : box.Min.Z;
            var found = IntersectionUtils.GetPlanarFaces(relatedElement).FirstOrDefault(f => f.Transform.OfVector(f.Face.FaceNormal).IsAlmostEqualTo(top ? XYZ.BasisZ : -XYZ.BasisZ, 1e-6));
            selectedFace = found.Face;
            if (selectedFace == null) return null;
            return InsetElementFace(uiApp, new XYZ(point.X, point.Y, z), selectedFace, symbol, found.Transform);
        }

        /// <summary>
        /// A face-based instance on the face at the point, its hand along the face's first direction (placed in the model
        /// by the transform of the geometry the face belongs to, if any).
        /// </summary>
        protected FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, Face face, FamilySymbol symbol, Transform faceTransform = null)
        {
            var planar = face as PlanarFace;
            var referenceDirection = planar == null ? XYZ.BasisX : (faceTransform ?? Transform.Identity).OfVector(planar.XVector);
            if (!symbol.IsActive) symbol.Activate();
            return uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(face, point, referenceDirection, symbol);
        }

        /// <summary>
        /// Keeps the instance placed inside the sub-transaction when its point lies within the bounds of the line
        /// (the room side of the wall it stands beside): commits; else rolls back and clears the instance.
        /// </summary>
        protected void CheckIfInBoundery(UIApplication uiApp, ref SubTransaction t, ref FamilyInstance familyInstance, Line line)
        {
            if (familyInstance == null) { t.RollBack(); return; }
            var point = LocationUtils.GetLocationPointPoint(familyInstance);
            if (line == null || point != null && PointUtils.IsPointInBoundLimits(point, line))
                t.Commit();
            else
            {
                t.RollBack();
                familyInstance = null;
            }
        }

        /// <summary>A point-based instance at the location raised by the elevation, on the level of the space, facing into it.</summary>
        protected void InsetElementPoint(UIApplication uiApp, FamilySymbol symbol, XYZ location, FamilyInstance hostInsert, Wall wall, SpatialElement space, Line boundaryLine, double offset, double elevation, ref FamilyInstance familyInstance)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var level = LevelUtils.Level(space) ?? LevelUtils.Level(hostInsert);
            var point = new XYZ(location.X, location.Y, location.Z + elevation);
            familyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            TurnAlong(familyInstance, boundaryLine);
            FlipIfNeeded(familyInstance, space, wall?.Width ?? 0);
        }

        /// <summary>The same placement for a space found in a linked document.</summary>
        protected void InsetElementPoint2SpatialElement(UIApplication uiApp, FamilySymbol symbol, XYZ location, FamilyInstance hostInsert, Wall wall, SpatialElement space, Line boundaryLine, double offset, double elevation, ref FamilyInstance familyInstance)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var point = new XYZ(location.X, location.Y, location.Z + elevation);
            var level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => Math.Abs(l.Elevation - location.Z)).FirstOrDefault();
            familyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            TurnAlong(familyInstance, boundaryLine);
            FlipIfNeeded(familyInstance, space, wall?.Width ?? 0);
        }

        /// <summary>A line-based instance from start to end, raised by the elevation.</summary>
        protected void InsetElementLine(UIApplication uiApp, FamilySymbol symbol, XYZ location, XYZ start, XYZ end, FamilyInstance hostInsert, Wall wall, SpatialElement space, Line boundaryLine, double offset, double elevation, ref FamilyInstance familyInstance)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var up = new XYZ(0, 0, elevation);
            var line = LineUtils.NewLineBound(start + up, end + up);
            var level = LevelUtils.Level(space) ?? LevelUtils.Level(hostInsert);
            if (!symbol.IsActive) symbol.Activate();
            familyInstance = doc.Create.NewFamilyInstance(line, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
        }

        /// <summary>A point-based instance under the ceiling of the space (at its height less the elevation).</summary>
        protected void InsetElementCeiling(UIApplication uiApp, FamilySymbol symbol, XYZ location, FamilyInstance hostInsert, Wall wall, SpatialElement space, Line boundaryLine, double offset, double elevation, ref FamilyInstance familyInstance)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            double height = SpatialElementUtils.GetHeight(space);
            var point = new XYZ(location.X, location.Y, location.Z + height - elevation);
            familyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, symbol, LevelUtils.Level(space), Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            TurnAlong(familyInstance, boundaryLine);
        }

        private static void TurnAlong(FamilyInstance familyInstance, Line line)
        {
            if (familyInstance?.Location is LocationPoint lp && line != null)
                LocationUtils.SetRotation(lp, Math.Atan2(line.Direction.Y, line.Direction.X));
        }

        /// <summary>True when a point a little more than the wall's width along the facing lies outside the space.</summary>
        protected bool NeedFlip(FamilyInstance familyInstance, XYZ facing, double width, SpatialElement space)
        {
            var point = LocationUtils.GetLocationPointPoint(familyInstance);
            if (point == null || space == null) return false;
            var probe = point + facing * (width + 0.1) + new XYZ(0, 0, 0.1);
            return !SpatialElementUtils.IsPointInSpatialElement(space, probe);
        }

        /// <summary>Turns the instance (facing and hand together) when it faces out of the space.</summary>
        protected void FlipIfNeeded(FamilyInstance familyInstance, SpatialElement space, double width)
        {
            if (familyInstance == null) return;
            if (NeedFlip(familyInstance, familyInstance.FacingOrientation.Normalize(), width, space))
            {
                familyInstance.flipFacing();
                familyInstance.flipHand();
            }
        }

        /// <summary>
        /// Finds the space on either side of the insert (along the wall normal, beyond half the wall's width); the
        /// insert's location is taken through the linked documents' transforms.
        /// </summary>
        protected bool HaveSpatialElementOnLocationPoint(FamilyInstance insert, XYZ normal, double width, DataRow row, ref SpatialElement space, List<DocumentInfo> documentsInfo)
        {
            var point = DocumentInfo.GetLocationPointPoint(insert, documentsInfo);
            if (point == null) return false;
            var doc = _uiApp.ActiveUIDocument.Document;
            foreach (var side in new[] { 1.0, -1.0 })
            {
                var probe = point + normal * side * (width / 2 + 0.5) + new XYZ(0, 0, 0.5);
                space = SpatialElementUtils.GetSpatialElementAtPoint(doc, null, probe, false);
                if (space != null) return true;
            }
            return false;
        }

        /// <summary>Places a radiator under the window in the space beside it (the window may be in a linked document).</summary>
        protected void InsetUnderWindow2SpatialElement(UIApplication uiApp, FamilyInstance window, FamilySymbol symbol, InsertedElementData elementSet, RuleParameterSet ruleParameterSet, ref FamilyInstance familyInstance)
        {
            var documentsInfo = DocumentInfo.GetLinkedDocumentsInformation(uiApp.ActiveUIDocument.Document);
            var wall = window.Host as Wall;
            if (wall == null) return;
            SpatialElement space = null;
            if (!HaveSpatialElementOnLocationPoint(window, wall.Orientation.Normalize(), wall.Width, null, ref space, documentsInfo)) return;
            var point = DocumentInfo.GetLocationPointPoint(window, documentsInfo);
            var elevation = ruleParameterSet.GetValueDouble("Elevation").Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            var location = new XYZ(point.X, point.Y, ((LocationPoint)space.Location).Point.Z);
            var lines = RoomWalls.GetBoundaryCurves(space).OfType<Line>();
            var boundaryLine = lines.OrderBy(l => l.Distance(location)).FirstOrDefault();
            if (boundaryLine != null) location = ProjectionUtils.GetPointProjected(boundaryLine, location);
            InsetElementPoint2SpatialElement(uiApp, symbol, location, window, wall, space, boundaryLine, 0, elevation, ref familyInstance);
            if (familyInstance != null) elementSet.AddItem(window, familyInstance);
        }

        /// <summary>Turns the instance about the vertical through its point so that its hand follows the related element.</summary>
        protected void Rotate(UIApplication uiApp, Element relatedElement, FamilyInstance familyInstance, double angle, bool mirror)
        {
            XYZ direction = null;
            if (relatedElement.Location is LocationCurve lc && lc.Curve is Line line) direction = line.Direction;
            else if (relatedElement is FamilyInstance fi) direction = fi.HandOrientation;
            if (direction == null || !(familyInstance.Location is LocationPoint lp)) return;
            double target = Math.Atan2(direction.Y, direction.X) + angle + (mirror ? Math.PI : 0);
            var hand = familyInstance.HandOrientation;
            double current = Math.Atan2(hand.Y, hand.X);
            var axis = Line.CreateBound(lp.Point, lp.Point + XYZ.BasisZ);
            ElementTransformUtils.RotateElement(uiApp.ActiveUIDocument.Document, familyInstance.Id, axis, target - current);
        }

        /// <summary>
        /// Connects the inserted fitting to the nearest element of the category named by the rule's Connect2Category
        /// (a built-in category name) within the rule's IntersectionMaxDistance: a connector at the same point is
        /// looked for; an instance of that category found is recorded in the fitting's "HostID" parameter.
        /// </summary>
        protected void ProceedConnect2Category(ref FamilyInstance familyInstance, RuleParameterSet ruleParameterSet, Curve curve)
        {
            var name = ruleParameterSet.GetValueString("Connect2Category");
            if (familyInstance == null || string.IsNullOrEmpty(name) || !Enum.TryParse(name, out BuiltInCategory category)) return;
            var point = LocationUtils.GetLocationPointPoint(familyInstance);
            double max = ruleParameterSet.GetValueDouble("IntersectionMaxDistance").Document_Length_DUT_ToApi(familyInstance.Document);
            var fi = familyInstance;
            var nearest = new FilteredElementCollector(familyInstance.Document).OfCategory(category).WhereElementIsNotElementType()
                .Where(e => e.Id != fi.Id && e.Location != null)
                .Select(e => new { e, d = LocationUtils.DistanceTo(e, point) })
                .Where(x => x.d <= max).OrderBy(x => x.d).FirstOrDefault();
            if (nearest != null)
                ParameterUtilsAc.SetParameterValue(familyInstance, "HostID", nearest.e.Id.IntOrLong().ToString());
        }

        /// <summary>The model lines drawn in the line style.</summary>
        protected List<ModelLine> GetModelLines(GraphicsStyle graphicsStyle) =>
            new FilteredElementCollector(graphicsStyle.Document).OfClass(typeof(ModelLine)).Cast<ModelLine>()
                .Where(l => l.LineStyle?.Id == graphicsStyle.Id).ToList();

        #endregion

        #region Points along a curve

        /// <summary>
        /// AddEndPoints makes the run reach both ends: an end not already among the points is added (start first,
        /// end last). Other options keep the points as laid out.
        /// </summary>
        protected void CorrectEndPoints(ref List<XYZ> points, XYZ startPoint, XYZ endPoint, SEExtensionOption option)
        {
            if (points == null || option != SEExtensionOption.AddEndPoints) return;
            if (!points.Any(p => p.IsAlmostEqualTo(startPoint, 0.001))) points.Insert(0, startPoint);
            if (!points.Any(p => p.IsAlmostEqualTo(endPoint, 0.001))) points.Add(endPoint);
        }

        /// <summary>
        /// A run from both ends (Combined) on a curve too short for two spacings is laid out from its centre, and
        /// then its ends are not added.
        /// </summary>
        protected void CorrectJustification(Curve curve, ref Justification justification, ref SEExtensionOption option)
        {
            if (justification != Justification.Combined) return;
            var spacing = _ruleParameterSet?.GetValueDouble("LayoutRuleValue") ?? 0;
            var doc = _uiApp?.ActiveUIDocument?.Document;
            if (doc != null) spacing = spacing.Document_Length_DUT_ToApi(doc);
            if (spacing > 0 && curve.Length < 2 * spacing)
            {
                justification = Justification.Center;
                option = SEExtensionOption.ShowPopupMessage;
            }
        }

        /// <summary>
        /// The points of the host's curve by the rule: the curve is shortened by the offset at both ends (a run no
        /// longer than maxLength when that is set), then either count points are spread evenly (fillPattern), or
        /// points every distance from the justification. rest returns the leftover length after the last point,
        /// width the step used.
        /// </summary>
        protected List<XYZ> GetPointsOnLineByRuleParameters(Element host, Curve curve, double maxLength, double offsetFromEnds, bool fillPattern, int count, double distance, Justification justification, ref double rest, ref double width)
        {
            if (curve == null || !curve.IsBound) return null;
            double length = curve.Length;
            double start = offsetFromEnds, end = length - offsetFromEnds;
            if (maxLength > 0.0001 && end - start > maxLength) end = start + maxLength;
            if (end - start < 0.0001) return null;
            var trimmed = Line.CreateBound(curve.Evaluate(start, false), curve.Evaluate(end, false));
            var option = SEExtensionOption.ShowPopupMessage;
            if (fillPattern)
            {
                if (count < 1) return null;
                double step = count == 1 ? 0 : (end - start) / (count - 1);
                width = step;
                rest = 0;
                if (count == 1) return new List<XYZ> { trimmed.Evaluate(0.5, true) };
                return Enumerable.Range(0, count).Select(i => trimmed.Evaluate(i * step, false)).ToList();
            }
            if (distance <= 0.0001) return null;
            width = distance;
            var points = new List<XYZ>();
            double run = trimmed.Length;
            switch (justification)
            {
                case Justification.EndB:
                    for (double t = run; t >= -0.001; t -= distance) points.Add(trimmed.Evaluate(Math.Max(t, 0), false));
                    break;
                case Justification.Center:
                case Justification.Middle:
                    for (double t = run / 2; t <= run + 0.001; t += distance) points.Add(trimmed.Evaluate(Math.Min(t, run), false));
                    for (double t = run / 2 - distance; t >= -0.001; t -= distance) points.Add(trimmed.Evaluate(Math.Max(t, 0), false));
                    break;
                default:
                    for (double t = 0; t <= run + 0.001; t += distance) points.Add(trimmed.Evaluate(Math.Min(t, run), false));
                    break;
            }
            rest = run - Math.Floor(run / distance + 0.001) * distance;
            CorrectEndPoints(ref points, trimmed.GetEndPoint(0), trimmed.GetEndPoint(1), option);
            return points;
        }

        #endregion

        #region Runs along walls

        /// <summary>
        /// Elements along each related wall (on the room side, at the elevation): the wall's room boundary line,
        /// shortened by the horizontal extension at both ends, gets points by the layout rule (a count or a spacing);
        /// an instance is placed at each. A wall several related elements stand in gets its run once.
        /// </summary>
        protected void InsetElements2Wall(UIApplication uiApp, ref InsertedElementData elementSet, FamilySymbol symbol, double horizontalExtension, double elevation, double offset, Justification justification, HostType hostType, LayoutRule layoutRule, int numberOfPoints, double spacing, LayoutDirection layoutDirection)
        {
            var rows = GetRows();
            if (rows == null) return;
            var done = new HashSet<ElementId>();
            foreach (var row in rows)
            {
                var element = GetElement(uiApp, row, false);
                Wall wall = element as Wall ?? (element as FamilyInstance)?.Host as Wall;
                if (wall == null || !done.Add(wall.Id)) continue;
                var space = element is FamilyInstance insert ? ElementInfoCS.GetSpatialElement(insert, false) : null;
                var line = space != null ? RoomWalls.GetBoundaryLineFull(space, wall) : LocationUtils.GetLocationCurveCurve(wall) as Line;
                if (line == null) continue;
                PlaceAlong(uiApp, elementSet, element, symbol, line, horizontalExtension, elevation, justification, layoutRule, numberOfPoints, spacing, space, wall);
            }
        }

        /// <summary>The same runs along every boundary line of the related elements' rooms (each room once).</summary>
        protected void InsetElements2WallByRoomPerimeter(UIApplication uiApp, InsertedElementData elementSet, FamilySymbol symbol, double horizontalExtension, double elevation, double offset, Justification justification, HostType hostType, LayoutRule layoutRule, int numberOfPoints, double spacing, LayoutDirection layoutDirection)
        {
            var rows = GetRows();
            if (rows == null) return;
            var rooms = new HashSet<ElementId>();
            foreach (var row in rows)
            {
                var element = GetElement(uiApp, row, false);
                var space = element as SpatialElement ?? (element is FamilyInstance fi ? ElementInfoCS.GetSpatialElement(fi, false) : null);
                if (space == null || !rooms.Add(space.Id)) continue;
                foreach (var line in RoomWalls.GetBoundaryCurves(space).OfType<Line>())
                    PlaceAlong(uiApp, elementSet, element, symbol, line, horizontalExtension, elevation, justification, layoutRule, numberOfPoints, spacing, space, null);
            }
        }

        private void PlaceAlong(UIApplication uiApp, InsertedElementData elementSet, Element related, FamilySymbol symbol, Line line, double extension, double elevation, Justification justification, LayoutRule layoutRule, int numberOfPoints, double spacing, SpatialElement space, Wall wall)
        {
            double rest = 0, step = 0;
            bool fixedCount = layoutRule == LayoutRule.EqualSpacing || layoutRule == LayoutRule.MaxNumber;
            var points = GetPointsOnLineByRuleParameters(related, line, 0, extension, fixedCount, numberOfPoints, spacing, justification, ref rest, ref step);
            if (points == null) return;
            foreach (var point in points)
            {
                FamilyInstance fi = null;
                InsetElementPoint(uiApp, symbol, point, related as FamilyInstance, wall, space, line, 0, elevation, ref fi);
                if (fi != null) elementSet.AddItem(related, fi);
            }
        }

        #endregion

        /// <summary>A parameter-name part for each host type ("Offset " + it names a family's offset parameter).</summary>
        public static class FamilyInstanceHost
        {
            public static string TranslateHostTypesBased(HostType hostType)
            {
                switch (hostType)
                {
                    case HostType.LocationPoint:
                    case HostType.BasedPoint: return "Point Based";
                    case HostType.Line: return "Line Based";
                    case HostType.Ceiling: return "Ceiling Based";
                    case HostType.Wall: return "Wall Based";
                    case HostType.Face: return "Face Based";
                    case HostType.Floor: return "Floor Based";
                    default: return hostType.ToString();
                }
            }
        }

        /// <summary>
        /// Writes on an inserted element the values its related element's row holds: every column but ElementObject
        /// names a parameter. Only parameters the inserted element has and can change are written.
        /// </summary>
        public class ParameterChanger
        {
            private readonly DataTable _table;
            private readonly bool _skipEmpty;

            public ParameterChanger(DataTable table, bool skipEmpty)
            {
                _table = table;
                _skipEmpty = skipEmpty;
            }

            /// <returns>the number of parameters written.</returns>
            public int Change(Element related, Element inserted, bool regenerate)
            {
                if (_table == null || related == null || inserted == null) return 0;
                var row = _table.Rows.Cast<DataRow>().FirstOrDefault(r => r[ElementObject_ColumnName] is Element e && e.UniqueId == related.UniqueId);
                if (row == null) return 0;
                int written = 0;
                foreach (DataColumn column in _table.Columns)
                {
                    if (column.ColumnName == ElementObject_ColumnName) continue;
                    var value = row[column];
                    if (_skipEmpty && (value is DBNull || value == null || value.ToString() == "")) continue;
                    var parameter = inserted.LookupParameter(column.ColumnName);
                    if (parameter == null || parameter.IsReadOnly) continue;
                    if (ParameterUtilsAc.SetParameterValue(parameter, value)) written++;
                }
                if (regenerate && written > 0) inserted.Document.Regenerate();
                return written;
            }
        }

        /// <summary>Elements laid around rooms.</summary>
        public class RoomElementsBid
        {
            /// <summary>
            /// A skirting (a line-based instance) along each boundary line of the room, at the elevation, moved by the
            /// offset towards the room's inside; lines shorter than 1 mm are skipped.
            /// </summary>
            public void AddPlintus(UIApplication uiApp, SpatialElement room, FamilySymbol symbol, double elevation, double offset, InsertedElementData elementSet, RuleParameterSet ruleParameterSet)
            {
                var doc = uiApp.ActiveUIDocument.Document;
                var center = ((LocationPoint)room.Location).Point;
                var level = LevelUtils.Level(room);
                if (!symbol.IsActive) symbol.Activate();
                foreach (var curve in RoomWalls.GetBoundaryCurves(room))
                {
                    if (!(curve is Line line) || line.Length < UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(1)) continue;
                    var normal = new XYZ(-line.Direction.Y, line.Direction.X, 0);
                    var mid = line.Evaluate(0.5, true);
                    if ((center - mid).DotProduct(normal) < 0) normal = -normal;
                    var shift = normal * -offset + new XYZ(0, 0, elevation);
                    var placed = Line.CreateBound(line.GetEndPoint(0) + shift, line.GetEndPoint(1) + shift);
                    var fi = doc.Create.NewFamilyInstance(placed, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    elementSet.AddItem(room, fi);
                }
            }
        }
    }
}
