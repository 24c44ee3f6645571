using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Mui;
using MilaTix.Geometry;
using MilaTix.Revit.Extentions.BID.WallJoins.Enums;
using MilaTix.Utilities.Extensions;

namespace MilaTix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Explodes walls: each basic wall of several layers is replaced by walls of one layer each, side by side where
    /// the layers were. The new walls keep the wall's level, height, base offset and end-join rules, meet the walls
    /// the old one was joined to, and host its windows, doors and generic models again.
    /// </summary>
    public class CommandRunner
    {
        private const double JoinTolerance = 1e-4;
        private readonly UIApplication _uiApp;

        public CommandRunner(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public Document Document
        {
            get
            {
                return _uiApp.ActiveUIDocument.Document;
            }
        }

        /// <summary>Walls among the elements are exploded in one transaction; other elements are left alone.</summary>
        public void Explode(List<Element> elements)
        {
            List<Wall> walls = elements == null ? new List<Wall>() : elements.OfType<Wall>().ToList();
            if (walls.Count == 0)
                return;
            using (Transaction transaction = new Transaction(Document, Localization.GetString("transactionNameExplodeWall", "Explode Wall")))
            {
                transaction.Start();
                foreach (Wall wall in walls)
                {
                    if (wall.IsValidObject)
                        ExplodeWall(wall);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// The wall type of one layer named typeName: the document's type of that name, else a copy of
        /// baseWallType made of that layer alone (created is then true). Null when it can't be made.
        /// </summary>
        public WallType GetNewWallType(CompoundStructureLayer layer, string typeName, WallType baseWallType, out bool created)
        {
            created = false;
            WallType existing = new FilteredElementCollector(Document).OfClass(typeof(WallType)).Cast<WallType>()
                .FirstOrDefault(t => t.Name == typeName);
            if (existing != null)
                return existing;
            try
            {
                WallType newType = baseWallType.Duplicate(typeName) as WallType;
                if (newType == null)
                    return null;
                newType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(layer.Function, layer.Width, layer.MaterialId));
                created = true;
                return newType;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void ExplodeWall(Wall wall)
        {
            if (wall.WallType == null || wall.WallType.GetCompoundStructure() == null || !(wall.Location is LocationCurve))
                return;
            List<WallsToConnect> joins = CollectJoins(wall);
            WallInformation information = new WallInformation(this, wall);
            if (information.OneLayerWall || !information.NewWallTypeFound || information.NewWallTypeList.Count < 2 || information.Curve == null)
            {
                // a wall that is not exploded leaves no types behind that were made for it
                foreach (Tuple<WallType, bool> layerType in information.NewWallTypeList.Where(t => t.Item2))
                    Document.Delete(layerType.Item1.Id);
                return;
            }

            Parameter baseOffsetParameter = wall.GetParameter(BuiltInParameter.WALL_BASE_OFFSET);
            double baseOffset = baseOffsetParameter != null ? baseOffsetParameter.AsDouble() : 0;
            ElementId levelId = information.Level != null ? information.Level.Id : wall.LevelId;

            // layers go from the exterior face (on the side the wall's orientation points to) to the interior face
            List<Wall> newWalls = new List<Wall>();
            double exteriorFace = information.TotalThickness / 2;
            foreach (Tuple<WallType, bool> layerType in information.NewWallTypeList)
            {
                double width = layerType.Item1.Width;
                double offset = exteriorFace - width / 2;
                exteriorFace -= width;
                Curve curve = ConnectEnds(OffsetCurve(information, offset), information.Curve, joins);
                Wall newWall = Wall.Create(Document, curve, layerType.Item1.Id, levelId, information.Height, baseOffset, wall.Flipped, false);
                if (!information.StartJoinIsAllowed)
                    WallUtils.DisallowWallJoinAtEnd(newWall, 0);
                if (!information.EndJoinIsAllowed)
                    WallUtils.DisallowWallJoinAtEnd(newWall, 1);
                newWalls.Add(newWall);
            }

            // hosted instances go to the structural layer's wall (the thickest one when no layer is structural)
            Wall host = newWalls.FirstOrDefault(w => w.WallType.GetCompoundStructure().GetLayers()[0].Function == MaterialFunctionAssignment.Structure)
                ?? newWalls.OrderByDescending(w => w.WallType.Width).First();
            Curve hostCurve = ((LocationCurve)host.Location).Curve;
            foreach (FamilyInstanceInformation instanceInformation in information.FamilyInstances)
            {
                if (instanceInformation.Symbol == null || instanceInformation.Point == null)
                    continue;
                XYZ onHost = hostCurve.Project(instanceInformation.Point).XYZPoint;
                XYZ point = new XYZ(onHost.X, onHost.Y, instanceInformation.Point.Z);
                Level level = Document.GetElement(instanceInformation.LevelId) as Level ?? information.Level;
                FamilyInstance instance = Document.Create.NewFamilyInstance(point, instanceInformation.Symbol, host, level, StructuralType.NonStructural);
                instanceInformation.CopyTo(instance);
            }

            // the hosted instances go with the wall
            Document.Delete(wall.Id);
        }

        /// <summary>The walls met at the wall's ends where it may join others.</summary>
        private List<WallsToConnect> CollectJoins(Wall wall)
        {
            List<WallsToConnect> joins = new List<WallsToConnect>();
            Curve curve = ((LocationCurve)wall.Location).Curve;
            for (int end = 0; end < 2; end++)
            {
                if (!WallUtils.IsWallJoinAllowedAtEnd(wall, end))
                    continue;
                XYZ point = CurveUtils.GetEndPoint(curve, end);
                foreach (Wall other in new FilteredElementCollector(Document).OfClass(typeof(Wall)).Cast<Wall>())
                {
                    if (other.Id == wall.Id || !(other.Location is LocationCurve))
                        continue;
                    Curve otherCurve = ((LocationCurve)other.Location).Curve;
                    if (otherCurve.Distance(point) > JoinTolerance)
                        continue;
                    bool atOtherEnd = CurveUtils.GetEndPoint(otherCurve, 0).IsAlmostEqualTo(point, JoinTolerance)
                        || CurveUtils.GetEndPoint(otherCurve, 1).IsAlmostEqualTo(point, JoinTolerance);
                    joins.Add(new WallsToConnect(wall, other, point, atOtherEnd ? WallConnectionType.EndToEnd : WallConnectionType.EndToMiddle));
                }
            }
            return joins;
        }

        /// <summary>The wall's location moved by offset towards its exterior side.</summary>
        private static Curve OffsetCurve(WallInformation information, double offset)
        {
            if (information.IsLine)
                return information.Curve.CreateTransformed(Transform.CreateTranslation(information.Orientation * offset));
            Arc arc = (Arc)information.Curve;
            // outwards from the centre when the exterior is outside the arc
            XYZ middle = arc.Evaluate(0.5, true);
            double side = (middle - arc.Center).DotProduct(information.Orientation) < 0 ? -1 : 1;
            Func<XYZ, XYZ> move = p => p + (p - arc.Center).Normalize() * (side * offset);
            return CurveUtils.NewArc(move(CurveUtils.GetEndPoint(arc, 0)), move(CurveUtils.GetEndPoint(arc, 1)), move(middle));
        }

        /// <summary>
        /// A straight layer ends where it meets the location line of a straight wall the old wall was joined to,
        /// so the layers keep meeting that wall.
        /// </summary>
        private Curve ConnectEnds(Curve layerCurve, Curve wallCurve, List<WallsToConnect> joins)
        {
            if (!(layerCurve is Line))
                return layerCurve;
            XYZ[] ends = { CurveUtils.GetEndPoint(layerCurve, 0), CurveUtils.GetEndPoint(layerCurve, 1) };
            foreach (WallsToConnect join in joins.Where(j => j.IsLine0 && j.IsLine1))
            {
                Wall other = Document.GetElement(new ElementId(join.Wall1Id)) as Wall;
                if (other == null)
                    continue;
                int end = CurveUtils.GetEndPoint(wallCurve, 0).IsAlmostEqualTo(join.OriginalPoint, JoinTolerance) ? 0 : 1;
                XYZ meeting = Intersection(ends[0], ends[1] - ends[0], CurveUtils.GetEndPoint(((LocationCurve)other.Location).Curve, 0), join.WallVector1);
                if (meeting != null)
                    ends[end] = new XYZ(meeting.X, meeting.Y, ends[end].Z);
            }
            return LineUtils.NewLineBound(ends[0], ends[1]);
        }

        /// <summary>Where two lines of the plan meet; null when they are parallel.</summary>
        private static XYZ Intersection(XYZ p, XYZ r, XYZ q, XYZ s)
        {
            double cross = r.X * s.Y - r.Y * s.X;
            if (Math.Abs(cross) < 1e-9)
                return null;
            double t = ((q.X - p.X) * s.Y - (q.Y - p.Y) * s.X) / cross;
            return p + r * t;
        }
    }
}
