using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.MepUtils
{
    public static class ConnectorUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>The connectors of any run or fitting that lie at the point.</summary>
        public static List<Connector> GetConnectorsAtPoint(Document document, XYZ point)
        {
            var result = new List<Connector>();
            foreach (var element in new FilteredElementCollector(document).WhereElementIsNotElementType())
            {
                ConnectorManager manager = element is MEPCurve curve ? curve.ConnectorManager : (element as FamilyInstance)?.MEPModel?.ConnectorManager;
                if (manager == null) continue;
                if (element is FamilyInstance && !IsMepFamily(element)) continue;
                result.AddRange(manager.Connectors.Cast<Connector>().Where(c => c.Origin.IsAlmostEqualTo(point, Tolerance)));
            }
            return result;
        }

        /// <summary>The connectors meeting at the point (connected where they meet); returns how many meet there.</summary>
        public static int ConnectAtPoint(Document document, XYZ point) => GetConnectorsAtPoint(document, point).Count;

        internal static bool IsMepFamily(Element element)
        {
            var id = element.Category?.Id;
            return id == new ElementId(BuiltInCategory.OST_PipeFitting) || id == new ElementId(BuiltInCategory.OST_DuctFitting)
                || id == new ElementId(BuiltInCategory.OST_CableTrayFitting) || id == new ElementId(BuiltInCategory.OST_ConduitFitting)
                || id == new ElementId(BuiltInCategory.OST_MechanicalEquipment);
        }
    }

    public static class FittingUtils
    {
        /// <summary>A union joining the two connectors, turned so that its hand runs along the direction.</summary>
        public static FamilyInstance NewUnionFitting(Document document, Connector connector1, Connector connector2, XYZ direction)
        {
            var union = document.Create.NewUnionFitting(connector1, connector2);
            if (union.Location is LocationPoint lp && direction != null)
                MilaTix.Geometry.LocationUtils.SetRotation(lp, System.Math.Atan2(direction.Y, direction.X));
            return union;
        }
    }

    /// <summary>An element joined to a run somewhere along it (a tap), by its connector at Origin.</summary>
    public class ConnectorConnectedToElementConnector
    {
        public ConnectorConnectedToElementConnector(Element element, XYZ origin)
        {
            Element = element;
            Origin = origin;
            Connected = true;
        }

        public Element Element { get; }
        public XYZ Origin { get; }
        public bool Connected { get; private set; }
        /// <summary>The run piece the tap is joined to after Reconnect.</summary>
        public Element ConnectedTo { get; private set; }

        public void Disconect() { Connected = false; ConnectedTo = null; }

        /// <summary>Joins each tap to the piece (of the split run) whose curve passes through its origin.</summary>
        public static void Reconnect(List<ConnectorConnectedToElementConnector> taps, List<Element> pieces)
        {
            foreach (var tap in taps)
            {
                var piece = pieces.FirstOrDefault(p => (p.Location as LocationCurve)?.Curve.Distance(tap.Origin) < 0.001);
                if (piece == null) continue;
                tap.ConnectedTo = piece;
                tap.Connected = true;
            }
        }
    }

    public static class MepCurveUtils
    {
        /// <summary>The taps on the run: fittings and equipment whose connector lies on it away from its ends.</summary>
        public static List<ConnectorConnectedToElementConnector> GetMepCurvesSideElementsWithInCurveConnectorType(MEPCurve curve)
        {
            var result = new List<ConnectorConnectedToElementConnector>();
            if (!((curve.Location as LocationCurve)?.Curve is Line line)) return result;
            foreach (var element in new FilteredElementCollector(curve.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(ConnectorUtils.IsMepFamily))
                foreach (Connector c in element.MEPModel.ConnectorManager.Connectors)
                    if (line.Distance(c.Origin) < 0.001 && !c.Origin.IsAlmostEqualTo(line.GetEndPoint(0), 0.001) && !c.Origin.IsAlmostEqualTo(line.GetEndPoint(1), 0.001))
                        result.Add(new ConnectorConnectedToElementConnector(element, c.Origin));
            return result;
        }

        /// <summary>
        /// True when the union joins two runs (one of them the given one) at its point; connectors returns the
        /// runs' connectors it joins.
        /// </summary>
        public static bool CheckUnionConnectors(ref FamilyInstance union, MEPCurve curve, ref List<Connector> connectors)
        {
            if (union == null) return false;
            var point = (union.Location as LocationPoint)?.Point;
            if (point == null) return false;
            var joined = ConnectorUtils.GetConnectorsAtPoint(union.Document, point).Where(c => c.Owner is MEPCurve).ToList();
            if (joined.Count != 2 || joined.All(c => c.Owner.Id != curve.Id)) return false;
            connectors = joined;
            return true;
        }
    }
}
